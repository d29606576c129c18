/*
 * While isPlaying, moves a boss like a pong paddle. Each frame it predicts where the moving ball's
 * path crosses the shield's horizontal line and clamps that x to ±limitX. It adds a random offset,
 * renewed every offsetRefresh seconds, and eases toward that point at height bossOffsetY. When
 * swingImpactTime is 0 or more, it aims swingDistance short of the impact point and plays a left
 * or right swing once the ball is due within that time. Play and Stop switch the boss's own
 * movement off and on and toggle the obstructor.
 */
using UnityEngine;
public class MGBossMove_OLDPong : MonoBehaviour 
{
	[Tooltip("Set this value to 0 or more to enable swing anims.")]
	public float swingImpactTime = -1;
	public float limitX = 3.0f;
	public float offset = 1.2f;
	public float moveSpeed = 3.0f;
	public float bossOffsetY = 4.0f;
	[Tooltip("For blocking homing bullets.")]
	public GameObject obstructor;
	public float offsetRefresh = 1.0f;
	private float tillNextOffset = -1.0f;
	public float moveSpeedMult = 1.0f;
	public string animSwingL;
	public string animSwingR;
	public float swingDistance;
	public MGBossController_OLD owner;
	public bool isPlaying;
	private float cOffset;
	private Vector3 impactPoint;
	private bool isImpact;
	private Transform shieldTransform;
	private string ownerClipName;
	void Update () 
	{
		if(!isPlaying) return;
		if(MGPongBall.instance.isMoving)
		{
			// The shield, or this object when the owner has none, is looked up once and then
			// cached.
			if (shieldTransform == null)
			{
				if (owner.shield != null)
					shieldTransform = owner.shield.transform;
				else
					shieldTransform = transform;
			}
			isImpact = Math3d.LineLineIntersection(out impactPoint,MGPongBall.instance.transform.position, MGPongBall.instance.rig.velocity.normalized, shieldTransform.position, Vector3.right);
			var tPos = new Vector3(0, transform.position.y);
			impactPoint.x = Mathf.Clamp(impactPoint.x,-limitX,limitX);
			tPos = new Vector3(impactPoint.x+cOffset,bossOffsetY);
			if(swingImpactTime >= 0)
			{
				// Holds the target swingDistance away from the impact point, on the side the boss
				// is already on.
				if(transform.position.x > impactPoint.x)
				{
					tPos.x += swingDistance;
				}
				else if(transform.position.x < impactPoint.x)
				{
					tPos.x -= swingDistance;
				}
			}

			if(transform.position != tPos)
			{
				// Full speed while the ball is rising, 30% otherwise.
				transform.position = Vector3.Lerp(transform.position, tPos, Time.deltaTime * moveSpeed * moveSpeedMult * (MGPongBall.instance.rig.velocity.y > 0 ? 1 : 0.3f));
			}

			if(swingImpactTime>=0)
			{
				if(MGPongBall.instance.transform.position.y < transform.position.y && MGPongBall.instance.rig.velocity.y > 0)
				{
					// Time to arrival is distance divided by speed. For example, 2 units at speed
					// 8 gives 0.25 seconds, which triggers when swingImpactTime is 0.25 or more.
					if(Mathf.Sqrt((transform.position-MGPongBall.instance.transform.position).sqrMagnitude / MGPongBall.instance.rig.velocity.sqrMagnitude)<=swingImpactTime)
					{
						if(!string.IsNullOrEmpty(animSwingL) && !string.IsNullOrEmpty(animSwingR))
						{
							ownerClipName = owner.currentClipName;
							// A swing that is already playing is not restarted.
							if(ownerClipName!=animSwingL && ownerClipName!=animSwingR)
							{
								if(transform.position.x < impactPoint.x)
								{
									owner.anim.Play(animSwingR,-1,0);
								}
								else if(transform.position.x > impactPoint.x)
								{
									owner.anim.Play(animSwingL,-1,0);
								}
							}
						}
					}
				}
			}

			// The offset is renewed only while the ball is moving, since this block sits inside
			// that check.
			if(tillNextOffset>0)
			{
				tillNextOffset-=Time.deltaTime;
			}
			else
			{
				tillNextOffset=offsetRefresh;
				cOffset = Random.Range(-offset,offset);
			}
		}
	}
	public void Play()
	{
		if(isPlaying) return;
		isPlaying = true;
		// With the newer movement, the boss is stopped and isUsingBeam is set, and Stop clears
		// that flag rather than resuming movement.
		if(owner.MGBossMove_OLD.NewBossMove)
		{
			owner.MGBossMove_OLD.StopMoving(true);
			owner.isUsingBeam = true;
		}
		else
		{
			owner.MGBossMove_OLD.StopMoving(false);
		}

		owner.MGBossMove_OLD.KeepStraight(true);
		
		if(obstructor!=null)
			obstructor.SetActive(true);
	}
	public void Stop()
	{
		if(!isPlaying) return;
		isPlaying = false;
		if(owner.MGBossMove_OLD.NewBossMove)
		{
			owner.isUsingBeam = false;
		}
		else
			owner.MGBossMove_OLD.ResumeMoving();
		owner.MGBossMove_OLD.KeepStraight(false);
		if(obstructor!=null)
			obstructor.SetActive(false);
	}
}
