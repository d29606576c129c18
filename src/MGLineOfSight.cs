/*
 * Tracks the colliders inside this trigger whose layer is in targetMask, adding them on enter and
 * removing them on exit. Each physics step, the list is passed through RemoveNulls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MGLineOfSight : MonoBehaviour
{
    public List<Collider2D> targets = new List<Collider2D>();
    public LayerMask targetMask;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (targetMask.Contains( collision.gameObject.layer)) {
            targets.AddDistinct(collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (targetMask.Contains(collision.gameObject.layer)) {
            targets.RemoveSafely(collision);
        }
    }

    private void FixedUpdate() {
        targets.RemoveNulls();
    }

}
