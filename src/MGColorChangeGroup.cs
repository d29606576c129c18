/*
 * Keeps hue shift, tolerance and saturation the same on a set of _2dxFX_ColorChange components.
 * Writing Hue, Tol or Sat pushes the value to every component. Update also watches the plain
 * fields and pushes a value on the frame it changes, so edits from the inspector or an animation
 * reach the components. Presets and the context menu commands go through the same setters.
 */
using UnityEngine;

[System.Serializable]
public class MGColorChangePreset
{
    [Range(0, 360)]
    public float hue = 360;
    [Range(0, 1)]
    public float tol = 1;
    [Range(0, 2)]
    public float sat = 1f;
}

public class MGColorChangeGroup : MonoBehaviour
{
    public MGColorChangePreset[] presets;

    public _2dxFX_ColorChange[] colorChanges;
    float oldHue;
    [Range(0, 360)]
    public float hue;
    float oldTol;
    [Range(0, 1)]
    public float tol;
    float oldSat;
    [Range(0, 2)]
    public float sat;

    [Tooltip("Change color based on position")]
    public bool isPositional;
    public bool editorUpdate;
    public float Hue
    {
        get
        {
            return hue;
        }
        set
        {
            hue = value;
            foreach (var c in colorChanges)
            {
                c._HueShift = hue;
            }
        }
    }
    public float Tol
    {
        get
        {
            return tol;
        }
        set
        {
            tol = value;
            foreach (var c in colorChanges)
            {
                c._Tolerance = tol;
            }
        }
    }
    public float Sat
    {
        get
        {
            return sat;
        }
        set
        {
            sat = value;
            foreach (var c in colorChanges)
            {
                c._Saturation = sat;
            }
        }
    }

    private void Update()
    {
        if (isPositional)
        {
        }
        // Comparing with the value seen last frame means the components are written only on frames
        // where the field changed.
        if (oldHue != hue)
        {
            Hue = hue;
        }
        oldHue = hue;
        if (oldTol != tol)
        {
            Tol = tol;
        }
        oldTol = tol;
        if (oldSat != sat)
        {
            Sat = sat;
        }
        oldSat = sat;
    }
    [ContextMenu("Get All ColorChanges")]
    public void GetAllColorChanges()
    {
        // Passing true includes inactive children.
        colorChanges = GetComponentsInChildren<_2dxFX_ColorChange>(true);
    }

    [ContextMenu("Update Color")]
    public void UpdateColor()
    {
        Hue = hue;
        Tol = tol;
        Sat = sat;
    }

    public void ApplyPreset(int index)
    {
        // index must be within the bounds of presets.
        Hue = presets[index].hue;
        Tol = presets[index].tol;
        Sat = presets[index].sat;
    }

    void OnValidate()
    {
        // With editorUpdate set, each inspector edit is pushed at once, without waiting for
        // Update.
        if (editorUpdate)
        {
            UpdateColor();
        }
    }
}
