/*
 * Two impact kinds: a bullet impact and a dead explosion, with BulletImpact first as zero.
 */
using UnityEngine;

public enum ImpactType
{
    BulletImpact,
    DeadExplosion
}
