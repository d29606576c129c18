/*
 * A singleton pong ball, hidden on Awake until something enables it. StartMoving plays the intro
 * effect and a scale-up tween, then launches the ball with an impulse along its rotated up
 * direction plus random spin. While isMoving, Update keeps the speed between minVelocity and
 * maxVelocity, restarts a stopped ball along its last velocity or straight up, and pushes it
 * vertically when it flies too close to horizontal. Hitting an object named like a goal fires the
 * shot with the player or enemy bullet prefab. MGPlayerAI reads isMoving and the rigidbody's
 * velocity to steer the player.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGPongBall : MonoBehaviour
{
	public AudioClip acIntro;
	public Collider2D col;
	public AudioClip acBounce;
	public static MGPongBall instance;
	public float maxVelocity = 15;
	public float minVelocity = 10;
	float velMag;
	public ParticleSystem psImpact;
	public ParticleSystem psIntro;
	public Rigidbody2D rig;
	public float curMoveSpeed;
	public float moveSpeed = 1;
	public bool isMoving;
	public UbhBaseShot_OLD shot;
	public GameObject prefabPlayerBullet;
	public GameObject prefabEnemyBullet;

	public string playerGoal = "PlayerGoal";
	public string enemyGoal = "EnemyGoal";
	public List<MGPongFragment> fragments = new List<MGPongFragment>();

	void Awake ()
	{
		instance = this;
		if (psIntro != null)
		{
			psIntro.gameObject.GetOrAddComponent<MGAttachExistance>().target = gameObject;
			psIntro.transform.parent = null;
		}
		gameObject.SetActive(false);
	}

	void Update ()
	{
		if (isMoving)
		{
			velMag = rig.velocity.magnitude;

			if (velMag == 0)
			{
				// A stopped ball gets a push along its previous direction, or up if it had none.
				rig.AddForce(10f * moveSpeed * (prevVel != Vector2.zero ? prevVel.normalized : Vector2.up));
			}
            else if (velMag < minVelocity)
			{
				rig.velocity = rig.velocity.normalized * minVelocity;
			}

			rig.velocity = Vector2.ClampMagnitude(rig.velocity, maxVelocity);

			// The angle to Vector2.right is measured from 0 to 180, so this catches paths within
			// minAngle of straight right.
			if (Vector2.Angle(rig.velocity, Vector2.right) < minAngle)
			{
				rig.AddForce(10f * moveSpeed * (rig.velocity.y < 0? Vector2.down : Vector2.up));
			}
		}

		prevVel = rig.velocity;
	}
	public float minAngle = 20;

	Vector2 prevVel = Vector2.zero;
	public void StartMoving (float angle, float delay = 2f)
	{
		if (delay > 0f)
		{
			if (psIntro != null)
			{
				psIntro.transform.position = transform.position;
				psIntro.Play();
			}

			// Kills the previous intro tween so two scale tweens never run together.
			if (twnIntro != null && twnIntro.IsActive()) twnIntro.Kill();

			transform.localScale = Vector3.zero;
			// For delay 2, the ball waits 1.5 s, then grows over 0.5 s with an elastic ease. It
			// starts moving at 2.2 s, after the tween ends.
			twnIntro = transform.DOScale(1f, delay * 0.25f).SetDelay(delay * 0.75f).SetEase(Ease.OutElastic);
		}
		StartCoroutine(DelayMoving(angle, delay));
	}

	Tween twnIntro;

	IEnumerator DelayMoving (float angle, float delay)
	{
		yield return new WaitForSeconds(delay * 1.1f);
		isMoving = true;
		curMoveSpeed = moveSpeed;
		transform.rotation = Quaternion.Euler(0, 0, angle);

		//Initial boost
		rig.AddForce(transform.up * moveSpeed * 0.25f, ForceMode2D.Impulse);
		rig.AddTorque(MGUtils.GetRandomPosOrNeg(3, 6), ForceMode2D.Impulse);
	}

	public void StopMoving()
	{
		isMoving = false;
		rig.velocity = Vector2.zero;
		rig.angularVelocity = 0;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Goals are matched by GameObject name; the enemy goal scores for the player.
		if (collision.gameObject.name == enemyGoal)
		{
			OnGoal(true);
		}
		else if (collision.gameObject.name == playerGoal)
		{
			OnGoal(false);
		}

		if (collision.contacts.Length > 0)
		{
			if (psImpact != null)
			{
				psImpact.transform.position = collision.contacts[0].point;
				psImpact.Play();
			}
		}
	}

	/// <summary>
	/// Picks the bullet prefab that matches the scoring side, then fires the shot.
	/// </summary>
	public void OnGoal(bool isEnemyGoal)
	{
		if (isEnemyGoal)
		{
			MGDebug.Log(DevId.Syvaza, "Pong hits enemy's goal!");

			if (shot != null)
			{
                shot._BulletPrefab = prefabPlayerBullet;
			}
		}
		else
		{
			MGDebug.Log(DevId.Syvaza, "Pong hits player's goal!");

			if (shot != null)
			{
				shot._BulletPrefab = prefabEnemyBullet;
			}
		}

		if (shot != null)
		{
			shot.Shot();
		}
	}
}
