/*
 * Links to the player while they are within range, comparing squared distances each frame and
 * drawing a line between both while linked.
 */
using UnityEngine;

public class MGWebber : MonoBehaviour {

    public float speedMult = 0.7f;
    public float range = 3f;

    /// <summary>
    /// Cached on enable, e.g. a range of 3 gives 9, so range changes apply only after re-enabling.
    /// </summary>
    [HideInInspector] public float rangeSqr;
    public bool isLinked;
    public LineRenderer lrLink;

    void Update() {
        if((Player.Instance.transform.position - transform.position).sqrMagnitude < rangeSqr) {
            SetLink(true);
        }
        else {
            SetLink(false);
        }
        if(isLinked && lrLink != null) {
            lrLink.SetPosition(0, Player.Instance.transform.position);
            lrLink.SetPosition(1, transform.position);
        }
    }

    public void SetLink(bool isOn) {
        // The renderer is toggled only on an actual change, not every frame.
        if(isLinked != isOn) {
            isLinked = isOn;
            if(lrLink != null) {
                lrLink.enabled = isOn;
            }
        }
    }

    private void OnEnable() {
        rangeSqr = range * range;
    }

    private void OnDisable() {
        SetLink(false);
    }
}
