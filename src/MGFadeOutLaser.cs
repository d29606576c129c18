/*
 * Fades a laser out by tweening every beam width and every muzzle scale to zero and switching its
 * colliders off, and snaps it back with Restore. The dictionaries keep one tween per beam and per
 * muzzle, so a repeated FadeOut replaces the running tween for that object instead of stacking a
 * second one.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MGFadeOutLaser : MonoBehaviour {
    public LineRenderer[] beams;
    public Transform[] muzzles;
    public Collider2D[] cols;

    public float oriLaserWidth = 1;
    public Vector3 oriMuzzleSize = Vector3.one;
    /// <summary>
    /// The fade time is duration times durationMult, so 0.2 × 1 gives 0.2 seconds.
    /// </summary>
    public float duration = 0.2f;
    public float durationMult = 1;
    private Dictionary<LineRenderer, Tween> twnBeams = new Dictionary<LineRenderer, Tween>();
    private Dictionary<Transform, Tween> twnMuzzles = new Dictionary<Transform, Tween>();

    /// <summary>
    /// Null beams and muzzles are skipped, and colliders are disabled at once, not at the end of
    /// the fade.
    /// </summary>
    public void FadeOut() {
        foreach (LineRenderer l in beams) {
            if (l == null) {
                continue;
            }
            if (twnBeams.ContainsKey(l)) {
                twnBeams[l].Kill();
            }
            twnBeams[l] = DOTween.To(() => l.widthMultiplier, x => l.widthMultiplier = x, 0, duration * durationMult);
        }
        foreach (Transform t in muzzles) {
            if (t == null) {
                continue;
            }
            if (twnMuzzles.ContainsKey(t)) {
                twnMuzzles[t].Kill();
            }
            twnMuzzles[t] = DOTween.To(() => t.localScale, x => t.localScale = x, Vector3.zero, duration * durationMult);
        }
        foreach (Collider2D col in cols) {
            col.enabled = false;
        }
    }

    /// <summary>
    /// Running tweens are killed first so none keeps shrinking after widths and scales are reset to
    /// the stored originals.
    /// </summary>
    public void Restore() {
        foreach (KeyValuePair<LineRenderer, Tween> t in twnBeams) {
            if (t.Value != null && t.Value.IsActive()) {
                t.Value.Kill();
            }
        }
        foreach (KeyValuePair<Transform, Tween> t in twnMuzzles) {
            if (t.Value != null && t.Value.IsActive()) {
                t.Value.Kill();
            }
        }

        foreach (LineRenderer l in beams) {
            if (l == null) continue;
            l.widthMultiplier = oriLaserWidth;
        }
        foreach (Transform t in muzzles) {
            if (t == null) continue;
            t.localScale = oriMuzzleSize;
        }
        foreach (Collider2D col in cols) {
            col.enabled = true;
        }
    }
}
