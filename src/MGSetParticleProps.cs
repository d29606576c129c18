/*
 * When MGUtils.isOnEditor is true and the activate checkbox is toggled in the Inspector, applies
 * sortingLayer and sortingOrder to the renderer of each ParticleSystem on this object and its
 * children; other Inspector edits leave activate unchanged and do nothing.
 */
using UnityEngine;

public class MGSetParticleProps : MonoBehaviour {

    [Tooltip ("Click this to set props. This variable's value does not matter.")]
    public bool activate;
    bool oldActivate;

    public string sortingLayer;
    /// <summary>
    /// -654321 marks the order as unset, so the renderer keeps its own; an empty sortingLayer
    /// likewise keeps the layer.
    /// </summary>
    public int sortingOrder = -654321;

    void OnValidate ()
    {
        if (!MGUtils.isOnEditor) {
            return;
        }
        if (oldActivate == activate) {
            return;
        }
        oldActivate = activate;
        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem> ();
        foreach (ParticleSystem ps in pss) {
            SetProps (ps);
        }
    }

    public void SetProps (ParticleSystem ps)
    {
        ParticleSystemRenderer psr = ps.GetComponent<ParticleSystemRenderer> ();
        if (psr != null) {
            if (!string.IsNullOrEmpty (sortingLayer)) {
                psr.sortingLayerName = sortingLayer;
            }
            if (sortingOrder != -654321) {
                psr.sortingOrder = sortingOrder;
            }
        }
    }
}
