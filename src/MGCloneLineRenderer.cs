/*
 * In LateUpdate, copies the first two positions, the widths, the texture scroll and the texture
 * scale from one LineRenderer to another, each scaled by its multiplier. For example, scrollMult
 * 0.5 makes the copy scroll at half speed.
 */
using UnityEngine;

public class MGCloneLineRenderer : MonoBehaviour
{
    Vector3[] pos = new Vector3[2];
    public LineRenderer from;
    public LineRenderer to;
    public float widthStartMult = 1;
    public float widthEndMult = 1;
    public float widthMult = 1;
    public float scrollMult = 1;
    public float texScaleMultX = 1;
    public float texScaleMultY = 1;

    private void LateUpdate()
    {
        if (from != null && to != null)
        {
            // Only two positions are read and written, because pos holds two.
            from.GetPositions(pos);
            to.SetPositions(pos);

            to.startWidth = from.startWidth * widthStartMult;
            to.endWidth = from.endWidth * widthEndMult;
            to.widthMultiplier = from.widthMultiplier * widthMult;

            to.material.mainTextureOffset = from.material.mainTextureOffset * scrollMult;
            to.material.mainTextureScale = new Vector2(from.material.mainTextureScale.x * texScaleMultX, from.material.mainTextureScale.y * texScaleMultY);
        }
    }
}
