// Stand-in for UnityEngine.Rendering's SortingGroup (Unity does not run here): sorting state only; nothing is drawn.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
        public int sortingLayerID;

        public string sortingLayerName
        {
            get { return SortingLayers.Name(sortingLayerID); }
            set { sortingLayerID = SortingLayers.Id(value); }
        }
    }
}
