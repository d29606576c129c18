using UnityEngine;

public class MGElementalShield : MonoBehaviour {

    public bool isActivated;			// is the shield currently activated
	/// <summary>
	/// The most recently awoken shield takes over this static reference.
	/// </summary>
	public static MGElementalShield instance;

	public ParticleSystem psShieldFire;		// the shield layout when you have the fire element
	public ParticleSystem psShieldIce;		// the shield layout when you have the ice element

	public bool activateOnEnabled;

    void Awake () {
		instance = this;
    }

	void OnEnable(){
		if (activateOnEnabled)
			Activate(true);
	}
	void OnDisable(){
		// Turning off on disable keeps isActivated from claiming an active shield while the object
		// is inactive.
		if (isActivated)
			Activate(false);
	}

	public void Activate(bool isOn){
		isActivated = isOn;
	}
}
