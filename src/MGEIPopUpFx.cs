/*
 * Swaps the icon shown by a particle system. Awake takes the renderer's material as a template and
 * maps each ExpertItemId to its texture. SetIcon(id) makes and caches one material copy per id,
 * and SetIcon(Texture) reuses a single copy and changes its texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MGEIPopUpFx : MonoBehaviour {

    public Animator anim;
    public ParticleSystem psIcon;
    private ParticleSystemRenderer ren;
    private Material oriMat;
    public EI_ID_Texture[] icons;
    private Material customIconMat;
    private Dictionary<ExpertItemId, Material> matInstances = new Dictionary<ExpertItemId, Material>();
    private Dictionary<ExpertItemId, Texture> _icons = new Dictionary<ExpertItemId, Texture>();

    [Serializable]
    public struct EI_ID_Texture {
        public ExpertItemId id;
        public Texture texture;
    }
    
    void Awake() {
        ren = psIcon.GetComponent<ParticleSystemRenderer>();
        // Reading material gives the renderer's own instance, which is the template for every
        // copy.
        oriMat = ren.material;
        foreach (var idt in icons) {
            // Add throws if two entries in icons share an id.
            _icons.Add(idt.id, idt.texture);
        }
    }

    public void SetIcon(ExpertItemId id) {
        if (!matInstances.ContainsKey(id)) {
            matInstances[id] = new Material(oriMat);
            // The _icons lookup throws for an id that has no entry in icons.
            matInstances[id].SetTexture("_MainTex", _icons[id]);
        }
        ren.material = matInstances[id];
    }

    public void SetIcon(Texture iconTex) {
        if (customIconMat == null) {
            customIconMat = new Material(oriMat);
        }
        // Every custom texture shares this one material, so a new call changes what earlier calls
        // showed.
        customIconMat.SetTexture("_MainTex", iconTex);
        ren.material = customIconMat;
    }
}
