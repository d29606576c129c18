/*
 * Drives a mini boss through its Animator. Update counts down curActionGap and, once it has run
 * out, while the player is within viewAngle of the boss's up axis and clip "P0_S0" is playing,
 * starts a random skill state "P0_S" plus a number. OnFire and OnStopFire start or stop shots by
 * name, and OnEnableObject and OnDisableObject toggle child objects found by path and cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGMiniBoss : MonoBehaviour
{
    public Animator anim;

    public int skills;
	public UbhBaseShot_OLD[] shots;
	public UbhShotCtrl_OLD[] ctrls;
	public float viewAngle = 45;
	public float actionGap = 5;
    /// <summary>
    /// Seconds left before the next skill; reset to actionGap on enable and on every skill.
    /// </summary>
    float curActionGap;

	Dictionary< string, GameObject> objectCache = new Dictionary<string, GameObject>();

	void Awake () {
        if (anim == null) {
            anim = GetComponentInChildren<Animator>();
        }
    }

	// Use this for initialization
	void Start () {
		
	}



    void OnEnable () {
        curActionGap = actionGap;
    }

    public bool IsTargetInRange () {
        bool isTargInRange = false;
        
		// Angle between the boss's facing and the direction to the player; with viewAngle 45 the
		// player counts within 45 degrees on either side.
		if (Mathf.Abs( Vector2.Angle( PlayerController.Instance.transform.position - transform.position, transform.up) ) <= viewAngle) {
            isTargInRange = true;
        }

        return isTargInRange;
    }

    public string currentClipName {
        get {
            // An inactive animator returns an empty name, so no skill starts.
            if ( ! anim.gameObject.activeSelf ) {
                return "";
            }
            AnimatorClipInfo[] clipInfos = anim.GetCurrentAnimatorClipInfo(0);
            if( clipInfos.Length > 0) {
                return clipInfos[0].clip.name;
            } else {
                return "";
            }
        }
    }

	// Update is called once per frame
	void Update () {
		if( curActionGap > 0) {
            curActionGap -= Time.deltaTime;
        } 
		
		string curAnimClipName = currentClipName;
		if ( IsTargetInRange() && curAnimClipName == "P0_S0" && curActionGap <= 0 && skills > 0) {
			// Integer Random.Range excludes the max, so skills 3 picks 1 to 3.
			UseSkill( Random.Range(1, skills + 1));
			
		}
	}

	public void UseSkill(int id) {
		curActionGap = actionGap;
        anim.Play( "P0_S" + id );
	}

    

    
	/// <summary>
	/// Looks through shots first, then controllers, and fires only the first match; an unmatched id
	/// does nothing.
	/// </summary>
	public void OnFire( string id ) {
		foreach(UbhBaseShot_OLD shot in shots) {
			if (shot.name == id) {
				shot.Shot();
				return;
			}
		}
		foreach(UbhShotCtrl_OLD ctrl in ctrls) {
			if (ctrl.name == id) {
				ctrl.StartShotRoutine();
				return;
			}
		}
	}

	public void OnStopFire( string id ) {
		foreach(UbhShotCtrl_OLD ctrl in ctrls) {
			if (ctrl.name == id) {
				ctrl.StopShotRoutine();
				return;
			}
		}
	}

	public void OnEnableObject( string objPath ) {
		GetObject(objPath).SetActive(true);
	}
	public void OnDisableObject( string objPath ) {
		GetObject(objPath).SetActive(false);
	}
	/// <summary>
	/// Finds each path once; a path Find cannot resolve throws NullReferenceException on
	/// .gameObject.
	/// </summary>
	GameObject GetObject(string path) {
		if ( ! objectCache.ContainsKey(path)) {
			objectCache.Add( path, transform.Find(path).gameObject );
		}
		return objectCache[ path ];
	}
}
