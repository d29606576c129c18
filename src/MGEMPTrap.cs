/*
 * Shows whether the player is inside the trap's radius. Each physics step compares squared
 * distances, against a squared radius cached on enable. Inside the radius it switches to the
 * tether particles and colour and aims the tether container at the player; outside it switches
 * back.
 */
using UnityEngine;

public class MGEMPTrap : MonoBehaviour {
    public float radius = 2f;
    public float duration = 1f;
    public Color colorTether = Color.red;
    public Color colorNoTether = Color.blue;
    private float sqrRadius;
    private float sqrDist;
    public ParticleSystem psNoTether;
    public ParticleSystem psTether;
    public Transform tetherContainer;
    public ParticleSystem psFlare;
    public bool canDisruptShield;
    
    void OnEnable() {
        // Cached on enable, so a radius change only takes effect after re-enabling; radius 2 gives
        // 4, and a player offset by (1.5, 1.5) is at 4.5, outside.
        sqrRadius = radius * radius;
    }

    void FixedUpdate() {
        if (Player.Instance != null) {
            sqrDist = (Player.Instance.transform.position - transform.position).sqrMagnitude;
            if (sqrDist <= sqrRadius) {
                // The isPlaying check makes the swap happen only on the step the player crosses
                // the radius.
                if (psNoTether.isPlaying) {
                    psNoTether.Stop();
                    psTether.Play();
                    psFlare.SetStartColor(colorTether);
                }
                tetherContainer.rotation = Quaternion.Euler(0, 0, UbhUtil.GetZangleFromTwoPosition(tetherContainer.transform, Player.Instance.transform));
            } else {
                if (!psNoTether.isPlaying) {
                    psNoTether.Play();
                    psTether.Stop();
                    psFlare.SetStartColor(colorNoTether);
                }
            }
        }
    }
}
