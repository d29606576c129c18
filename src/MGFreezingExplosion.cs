/*
 * Runs an explosion that chills the player. Explode applies a one-off expTemp change inside
 * radius, and from then until the object is disabled, Update adds tempPerSec per second while the
 * player stays inside. OnEnable replays the Attack animation and re-shows the objects that Explode
 * hides, and Deactivate either despawns to the pool or just disables.
 */
using UnityEngine;

public class MGFreezingExplosion : MonoBehaviour {    
    public float radius = 2;
    public float expTemp = -20;
    public float tempPerSec = -10;
    public AudioClip acExp;
    public bool despawnOnDeactivate = true;

    /// <summary>
    /// The squared radius is computed in Awake only, so radius 2 gives 4 and later edits to radius
    /// are not picked up.
    /// </summary>
    private float sqrRad = 4;
    private float sqrDist;
    private bool exploded;

    public Animator anim;
    public ParticleSystem fxExp;
    public GameObject[] disableOnExp;

    void Awake() {
        sqrRad = radius * radius;
    }

    void Update() {
        if (exploded) {
            sqrDist = (transform.position - Player.Instance.transform.position).sqrMagnitude;
            if (sqrDist <= sqrRad) {
                Player.Instance.AddTempInFrame(tempPerSec * Time.deltaTime);
            }
        }
    }

    void OnEnable() {
        if (anim != null) {
            anim.Play("Attack", 0, 0);
        }
        foreach (GameObject go in disableOnExp) {
            go.SetActive(true);
        }
    }

    public void Explode() {
        exploded = true;
        foreach (GameObject go in disableOnExp) {
            go.SetActive(false);
        }
        if (fxExp != null) {
            fxExp.Play();
        }
        sqrDist = (transform.position - Player.Instance.transform.position).sqrMagnitude;
        if (sqrDist <= sqrRad) {
            Player.Instance.temperature += expTemp;
        }
    }

    public void Deactivate() {
        if (despawnOnDeactivate) {
            PoolUtils.Despawn(transform);
        }
        else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clearing exploded here stops the lingering chill on a pooled instance before its next
    /// explosion.
    /// </summary>
    void OnDisable() {
        exploded = false;
    }
}
