/*
 * Attaches a particle trail matching elemType, loaded from Resources by the name prefix plus the
 * element, and plays or stops it. InitTrail reuses a trail whose name already matches the element
 * and replaces any other. ActivateTrail initializes on demand, can override the stored duration,
 * and with a positive duration schedules a stop after cancelling the previous timed stop.
 */
using UnityEngine;
using System.Collections;

public class MGElementalTrail : MonoBehaviour {
    public ElementType elemType;
    public ParticleSystem psElemTrail;
    public const string TRAIL_NAME_PREFIX = "ElemTrail_";

    public bool activateOnEnabled;
    public float duration;
    Coroutine corStop;

    public void ActivateTrail(bool isOn, float duration = -1) {
        if (psElemTrail == null) InitTrail();
        // A negative duration, the default, keeps the stored value, and a stored 0 plays the trail
        // until it is stopped.
        if (duration >= 0) this.duration = duration;
        // None has no trail to play or stop.
        if (psElemTrail == null) return;
        if (isOn) {
            psElemTrail.Play(true);
            // A new activation drops the earlier one's timed stop.
            if (corStop != null) StopCoroutine(corStop);
            if (this.duration > 0)
            	corStop = StartCoroutine (DelayStopTrail (this.duration));
        } else {
            psElemTrail.Stop(true);
        }
    }
    IEnumerator DelayStopTrail(float delay){
    	yield return new WaitForSeconds(delay);
    	ActivateTrail(false);
    }

    public void InitTrail() {
        if (psElemTrail != null) {
            // Comparing names means that changing elemType, for example from Fire to Ice, destroys
            // the old Fire trail and loads the Ice one.
            if ( psElemTrail.name != TRAIL_NAME_PREFIX + elemType ){
                Destroy( psElemTrail.gameObject );
            } else {
                return;
            }
        }

        // None has no trail, so psElemTrail stays null and the trail calls do nothing.
        if (elemType == ElementType.None) return;
            
        psElemTrail = ((GameObject)GameObject.Instantiate(Resources.Load("MG/ElemTrail_"+elemType))).GetComponent<ParticleSystem>();
        psElemTrail.name = TRAIL_NAME_PREFIX + elemType; 
        psElemTrail.transform.SetParent(transform);
        psElemTrail.transform.position = transform.position;
    }

    public void Clear(){
        if (psElemTrail != null) psElemTrail.Clear(true);
    }

    void Awake(){
        InitTrail();
    }
    void OnEnable(){
        if (activateOnEnabled)
            ActivateTrail(true);
    }

}
