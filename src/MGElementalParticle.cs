/*
 * Makes an enemy particle system change the player's temperature on contact. Start puts the
 * player's collider into the trigger module and, when no element is set, takes Fire for a positive
 * tempPerHit and Ice for a negative one. On each trigger event, every particle that enters adds
 * tempPerHit, halved when the player's shield matches its sign. The change goes through
 * AddTempInFrame, or straight to temperature when byPassFrameLimit is set. A hit by an acid or
 * electro particle also applies that element's debuff.
 */
using UnityEngine;
using System.Collections.Generic;

public enum ShieldType {
    None,
    Fire,
    Ice
}

public class MGElementalParticle : MonoBehaviour {

    public ElementType element;

    public ParticleSystem ps;

    public bool byPassFrameLimit;

    [Tooltip("If true, this will affect player.")]
    public bool isEnemy = true;

    public float tempPerHit = 3;

    ParticleSystem.TriggerModule trig;

    List<ParticleSystem.Particle> enter = new List<ParticleSystem.Particle>();
    float perHit;

    void Start() {
        if(ps == null) {
            ps = GetComponent<ParticleSystem>();
        }
        if(ps != null) {
            trig = ps.trigger;
            if(isEnemy) {
                // The player's collider fills trigger slot 0, so only particles that enter it
                // raise trigger events.
                trig.SetCollider(0, Player.Instance.col3D);
            }
        }
        // With tempPerHit at 0 and no element set, the element stays None.
        if(element == ElementType.None) {
            if (tempPerHit > 0)
            {
                element = ElementType.Fire;
                return;
            }
            else if(tempPerHit < 0)
            {
                element = ElementType.Ice;
                return;
            }

        }
    }

    void OnParticleTrigger() {
        if(isEnemy) {
            // The same list is refilled on each call with the particles that entered since the
            // last event.
            ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enter);
            perHit = tempPerHit;
            if ((tempPerHit > 0 && PlayerController.Instance.shieldType == ShieldType.Fire) 
                || (tempPerHit <0  && PlayerController.Instance.shieldType == ShieldType.Ice))
            {
                // A tempPerHit of 3 against a Fire shield adds 1.5 per particle; -3 against an Ice
                // shield adds -1.5.
                perHit *= 0.5f;
            }   
            bool damaged = false;
            foreach (ParticleSystem.Particle p in enter)
            {
                if (!byPassFrameLimit)
                {
                    Player.Instance.AddTempInFrame(perHit);
                }
                else
                {
                    Player.Instance.temperature += perHit;
                }
                damaged = true;
            }

            // The debuff is applied once per trigger event, however many particles entered.
            if(damaged) {
                if(element == ElementType.Acid) {
                    PlayerController.Instance.ApplyDebuff(PlayerDebuff.Corroded, 300);
                    Player.Instance.AddGooInFrame(Player.gooPerHit);
                } else if(element == ElementType.Electro) {
                    PlayerController.Instance.ApplyDebuff(PlayerDebuff.Disrupted, 3.5f);
                }
            }
        }
    }

}
