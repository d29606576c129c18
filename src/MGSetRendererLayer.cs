/*
 * On each Inspector change, applies layerId and layerIndex as this object's Renderer sorting layer
 * and order.
 */
using UnityEngine;

public class MGSetRendererLayer : MonoBehaviour {

    public string layerId;
    public int layerIndex;

    void OnValidate ()
    {
        Renderer rd = GetComponent<Renderer> ();
        rd.sortingLayerName = layerId;
        rd.sortingOrder = layerIndex;
    }
}
