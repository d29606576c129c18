/*
 * Overrides the start color and renderer material of each listed particle system, pairing pss,
 * colors and materials by index, on enable or when SetColors is called.
 */
using UnityEngine;

public class MGSetParticleGroupColor : MonoBehaviour {

    public ParticleSystem[] pss;
    public Color[] colors;
    public Material[] materials;
    public bool setOnEnable;

    /// <summary>
    /// A fully transparent black entry counts as no color, so that system's start color is kept.
    /// </summary>
    static Color colorNull = new Color (0, 0, 0, 0);

    void OnEnable ()
    {
        if (setOnEnable) {
            SetColors ();
        }
    }

    public void SetColors ()
    {
        for (int a = 0; a < pss.Length; a++) {
            if (colors[a] != colorNull) {
                ParticleSystem.MainModule main = pss[a].main;
                main.startColor = colors[a];
            }
            if (materials[a] != null) {
                pss[a].GetComponent<ParticleSystemRenderer>().material = materials[a];
            }
        }
    }
}
