/*
 * Adds no members of its own to MGEffectAttacher.
 */
using UnityEngine;
using DG.Tweening;

public class MGElementalBullet : MGEffectAttacher {
}
