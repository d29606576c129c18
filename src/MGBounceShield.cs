/*
 * Reacts to 2D physics contacts on the shield. A contact from a collider that passes the name
 * filter and is on a bounce layer plays the impact effect at the contact point. It also knocks the
 * shield visual away from that point and tweens it back. It can also cap the colliding body's
 * vertical speed.
 */
using UnityEngine;
using DG.Tweening;

public class MGBounceShield : MGShield
{
	[Tooltip("Workaround for collision glitch")]
	public float pierceSpeedLimit;
	public string nameFilter;
	public LayerMask bounceLayer;
	private Vector3 oriShieldPos;
	public float shieldKnockDistance = 0.3f;
	public AudioClip acBounce;
	private Tween twnBounce;

	protected override void Awake()
	{
		base.Awake();

		if(psShield != null)
			oriShieldPos = psShield.transform.localPosition;
	}

	protected override void OnCollide(Collider2D collision)
	{
		base.OnCollide(collision);
	}

	public void Bounce(Transform projectile)
	{
		PlayBounceAnim();
	}

	public void PlayBounceAnim()
	{
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Without an impact effect, every collision is ignored, including the speed cap below.
		if (psImpact == null)
			return;

		if (!string.IsNullOrEmpty(nameFilter) &&
			collision.collider.name != nameFilter)

			return;

		// Tests the colliding object's layer bit against the mask. For example, layer 9 needs bit
		// 512 set in bounceLayer.
		if ((bounceLayer.value & (1 << collision.gameObject.layer)) == 0)
			return;

		if (collision.contacts.Length == 0)
			return;

		psImpact.transform.position = collision.contacts[0].point;
		psImpact.Play(true);

		if (psShield != null)
		{
			if (twnBounce != null && twnBounce.IsActive())
				twnBounce.Kill();

			// Resets to the rest position before knocking, so rapid repeated hits do not stack
			// offsets.
			psShield.transform.localPosition = oriShieldPos;
			psShield.transform.position += (psShield.transform.position - (Vector3) collision.contacts[0].point).normalized * shieldKnockDistance;
			twnBounce = psShield.transform.DOLocalMove(oriShieldPos, 0.3f);
		}

		// The cap applies only when a bounce clip is set and the limit is positive. A shield above
		// y = 0 caps upward speed and one below caps downward speed. For example, with a limit of
		// 5, a y velocity of 8 becomes 5.
		if (acBounce != null && pierceSpeedLimit > 0f)
		{
			if (transform.position.y > 0f)
			{
				if (collision.rigidbody.velocity.y > pierceSpeedLimit)
				{
					collision.rigidbody.velocity = new Vector2(collision.rigidbody.velocity.x, pierceSpeedLimit);
				}
			}
			else
			{
				if (collision.rigidbody.velocity.y < -pierceSpeedLimit)
				{
					collision.rigidbody.velocity = new Vector2(collision.rigidbody.velocity.x, -pierceSpeedLimit);
				}
			}
		}
	}

}
