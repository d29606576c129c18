/*
 * Base for a timed column attack. Activate(true) enables the collider, plays the particles,
 * restores the line width, fires rayLaser once and schedules Activate(false) after lifeTime.
 * Activate(false) stops the particles and shrinks the line to zero over half a second. Trigger
 * hits go to the overridable OnHitEnemy and OnHitStone hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class MGInstantColumn : MonoBehaviour {
    public MGLaser rayLaser;
    public ParticleSystem ps;
    public ParticleSystem psStart;
    public LineRenderer line;
    public Collider2D col;
    public float lifeTime = 2;
    public AudioClip[] acActivation;

    private Coroutine corDeactivate;
    private DG.Tweening.Tween twnDisable;
    public bool isActivated;

    private float oriLineWidth = 5;

    void Awake() {
        // The inspector width is captured here as the value each activation restores.
        oriLineWidth = line.widthMultiplier;
    }

    IEnumerator Expire() {
        yield return new WaitForSeconds(lifeTime);
        Activate(false);
    }

    void OnTriggerEnter2D(Collider2D collision) {
        Enemy e = collision.gameObject.GetComponent<Enemy>();
        if (e != null) {
            OnHitEnemy(e);
        }
        else {
            Stone s = collision.gameObject.GetComponent<Stone>();
            if (s != null) {
                OnHitStone(s);
            }
        }
    }

    protected virtual void OnHitEnemy(Enemy e) {
    }

    protected virtual void OnHitStone(Stone s) {
    }

    public virtual void Activate(bool isOn) {
        isActivated = isOn;
        // Killing the shrink tween first keeps a quick re-activation from being narrowed by the
        // earlier fade.
        MGUtils.KillTween(twnDisable);
        if (col != null) {
            col.enabled = isOn;
        }
        if (isOn) {
            if (corDeactivate != null) {
                StopCoroutine(corDeactivate);
            }
            corDeactivate = StartCoroutine(Expire());
            // The start effect moves to the player's height and keeps its own x and z.
            psStart.transform.position = new Vector3(psStart.transform.position.x, Player.Instance.transform.position.y, psStart.transform.position.z);
            ps.Play();
            line.widthMultiplier = oriLineWidth;
            if (rayLaser != null) {
                rayLaser.FireSingleShot();
            }
        }
        else {
            ps.Stop();
            twnDisable = line.DOWidthMultiplier(0, 0.5f);
        }
    }
}
