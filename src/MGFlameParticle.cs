/*
 * A subclass of MGElementalParticle that adds no members of its own.
 */
using UnityEngine;

public class MGFlameParticle : MGElementalParticle {
}
