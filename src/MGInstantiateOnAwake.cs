/*
 * Instantiates prefab as a child on Awake, resets its local transform, and can rewrite settings on
 * every particle system inside it, inactive ones included. The rewrite pass runs when the
 * simulation space, playOnAwake or scale options differ from their defaults. OnEnable can switch
 * the child back on.
 */
using UnityEngine;

public class MGInstantiateOnAwake : MonoBehaviour {
    [Header("PARTICLE")]
    public ParticleSystemSimulationSpace psSimSpace = ParticleSystemSimulationSpace.Custom;
    public ParticleSystemScalingMode scaleMode = ParticleSystemScalingMode.Local;

    [Tooltip("Instantiates a prefab and puts it inside the gameobject contains this script.")]
    public GameObject prefab;
    public bool activateChildOnEnabled;
    public bool disablePSOnAwake;
    public bool useCustomScale;
    public bool setOrder;
    private GameObject go;

    void Awake() {
        if (prefab != null) {
            go = Instantiate(prefab, transform);
            go.transform.ZeroToParent(true, true, true);
            if (psSimSpace != ParticleSystemSimulationSpace.Custom || disablePSOnAwake || useCustomScale) {
                ParticleSystem[] psList = go.GetComponentsInChildren<ParticleSystem>(true);
                ParticleSystem.MainModule psMain;
                ParticleSystemRenderer psRend;
                ParticleSystemRenderer selfPsRend = GetComponent<ParticleSystemRenderer>();
                foreach (ParticleSystem p in psList) {
                    // MainModule is a handle, so setting its properties changes the particle
                    // system itself.
                    psMain = p.main;
                    psRend = p.GetComponent<ParticleSystemRenderer>();
                    if (psSimSpace != ParticleSystemSimulationSpace.Custom) {
                        psMain.simulationSpace = psSimSpace;
                    }
                    if (setOrder) {
                        // This copies sorting layer and order from a ParticleSystemRenderer on
                        // this same object, which must then exist.
                        psRend.sortingLayerID = selfPsRend.sortingLayerID;
                        psRend.sortingOrder = selfPsRend.sortingOrder;
                    }
                    if (disablePSOnAwake) {
                        psMain.playOnAwake = false;
                    }
                    if (useCustomScale) {
                        psMain.scalingMode = scaleMode;
                    }
                }
            }
        }
    }

    void OnEnable() {
        if (activateChildOnEnabled) {
            go.SetActive(true);
        }
    }
}
