/*
 * Runs a lightning-ball attack while enabled. It lays out a grid of cell positions and spawns
 * pooled balls one at a time, each gliding to its own random cell. After one second it detonates
 * the balls in shuffled order, drawing a line from the boss to each ball. A circle cast along that
 * line sends the ball's collider to the player as a trigger hit. Disabling stops the coroutines
 * and explodes every ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGBossLightningMatrix : MonoBehaviour 
{
	public int[] maxBalls = new int[]{14,20};
	public float spawnGap = 0.1f;
	public float detonateGap = 0.1f;
	public int nRows = 5;
	public int nCols = 3;
	public float cellWidth = 2.0f;
	public float lineRadius = 0.2f;
	public LayerMask targetLayerMask;
	public List<MGBossLightningMatrix_Ball> balls;
	private int ballCount;
	public Transform[] ballSpawnPoints;
	public Transform prefabBall;

	private List<MGBossLightningMatrix_Cell> cells;
	public MGBoxCol2DLine line;
	private MGBossLightningMatrix_Cell _cell;
	private MGBossLightningMatrix_Ball _ball;
	private Vector3 dir;

	void OnEnable() 
	{
		Activate(true);
	}
	void OnDisable() 
	{
		Activate(false);
	}
	public void Activate(bool isOn)
	{
		if(isOn)
		{
			StartCoroutine(ReleaseBalls());
		}
		else
		{
			StopAllCoroutines();
			// balls holds the balls from the latest release. Explode ignores balls that are
			// already inactive.
			foreach(var ball in balls)
			{
				ball.Explode();
			}
		}
	}
	IEnumerator ReleaseBalls()
	{
		InitMatrix();
		// The ball count is taken from the range in maxBalls, at most one ball per cell.
		ballCount = Mathf.Min(maxBalls.GetRandomBetween(), cells.Count);
		balls = new List<MGBossLightningMatrix_Ball>();
		for (int i = 0; i < ballCount; i++) 
		{
			// Each ball takes a cell that no other ball can reuse.
			_ball = PoolUtils.Spawn(
					prefabBall, 
					ballSpawnPoints.GetRandomELement().position, 
					Quaternion.identity
				).GetComponent<MGBossLightningMatrix_Ball>();
			balls.Add(_ball);
			_cell = cells.GetRandomElement();
			cells.Remove(_cell);
			_cell.ball = _ball;
			_ball.targetPos = _cell.pos;
			_ball.gameObject.SetActive(true);
			yield return new WaitForSeconds(spawnGap);
		}
		// The one-second pause lets the balls glide toward their cells before detonation starts.
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(Detonate2());
	}
	IEnumerator TriggerFlicker()
	{
		// The flicker line starts at the boss and then hops from ball to ball.
		line.transform.position = transform.position;
		line.gameObject.SetActive(true);
		balls.Shuffle();
		foreach (var ball in balls) 
		{
			line.target = ball.transform;
			yield return new WaitForSeconds(detonateGap);
			line.transform.position = ball.transform.position;
			ball.Flicker();
		}
		line.gameObject.SetActive(false);
		StartCoroutine(Detonate());
	}
	IEnumerator Detonate2()
	{
		balls.Shuffle();
		foreach (var ball in balls) 
		{
			ball.lrDetonate.SetPosition(0, transform.position);
			ball.lrDetonate.SetPosition(1, ball.transform.position);
            ball.lrDetonate.enabled = true;
			// The cast starts at the boss and runs the full length of dir, with lineRadius as its
			// half-width, so it covers the whole drawn line.
			dir = ball.transform.position - transform.position;
			foreach (var hit in Physics2D.CircleCastAll(transform.position, lineRadius,dir,dir.magnitude,targetLayerMask)) 
			{
				if(hit.collider.gameObject == Player.Instance.gameObject)
				{
					// The line hurts the ship as the ball's blast does.
					Player.Instance.SendMessage("OnTriggerEnter2D", ball.col);
					break;
				}
			}
			// Each line shows for detonateGap seconds before its ball explodes. At 0.1 seconds, 15
			// balls take about 1.5 seconds.
			yield return new WaitForSeconds(detonateGap);
            ball.lrDetonate.enabled = false;
			ball.Explode();
		}
	}
	IEnumerator Detonate()
	{
		// Four pulses, 0.05 seconds apart, each test every ball's line before all the balls
		// explode.
		for(int i=0;i<4;i++)
		{
			foreach (var ball in balls) 
			{
				ball.lrDetonate.SetPosition(0, transform.position);
				ball.lrDetonate.SetPosition(1, ball.transform.position);
				ball.lrDetonate.enabled = true;
				dir = ball.transform.position - transform.position;
				foreach (var hit in Physics2D.CircleCastAll(transform.position, lineRadius,dir,dir.magnitude,targetLayerMask)) 
				{
					if(hit.collider.gameObject == Player.Instance.gameObject)
					{
						Player.Instance.SendMessage("OnTriggerEnter2D", ball.col);
						break;
					}
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
		foreach (var ball in balls) 
		{
			ball.Explode();
		}
	}
	public void InitMatrix()
	{
		// The grid is shifted back by half its extent. With 3 columns of width 2, x is -3, -1 and
		// 1. With 5 rows, y runs from -5 to 3.
		var offsetX = cellWidth*nCols/2.0f;
		var offsetY = cellWidth*nRows/2.0f;
		cells = new List<MGBossLightningMatrix_Cell>();
		for (int i = 0; i < nRows; i++)
		{
			for (int j = 0; j < nCols; j++) 
			{
				var newCell = new MGBossLightningMatrix_Cell();
				newCell.pos = new Vector2(cellWidth*j-offsetX, cellWidth*i-offsetY);
				cells.Add(newCell);
			}
		}
	}
}
/// <summary>
/// One grid slot: a world-space target position and the ball sent to it.
/// </summary>
public class MGBossLightningMatrix_Cell
{
	public MGBossLightningMatrix_Ball ball;
	public Vector2 pos;
}
