// Stand-in for 2DxFX's color-change effect (the package is not here; nothing is drawn): hue, tolerance and saturation settings, pushed to child effects by UpdateChildren.
using UnityEngine;

public class _2dxFX_ColorChange : MonoBehaviour
{
    public float _HueShift = 0f;
    public float _Tolerance = 1f;
    public float _Saturation = 1f;

    public void UpdateChildren()
    {
        foreach (_2dxFX_ColorChange child in GetComponentsInChildren<_2dxFX_ColorChange>(true))
        {
            child._HueShift = _HueShift;
            child._Tolerance = _Tolerance;
            child._Saturation = _Saturation;
        }
    }
}
