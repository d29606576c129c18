/*
 * Moves a chain of nodes as a snake. nodes[0] leads and the last entry is treated as the tail.
 * Each frame every later node turns toward and closes on the node ahead, within a bend limit and a
 * spacing of maxDistance. Skill 1 sets a random run of inner bodies firing, then rewires them
 * after a second. The matrix skill detaches the first bodies, moves them through random point
 * layouts and firing turns for matrixLoopCount rounds, then appends the survivors before the tail.
 * A call-in loop spawns extra bodies while attached plus split bodies stay under maxNodeCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGSnake : MonoBehaviour
{
	public MGBossController_OLD boss;
	public List<MGSnakeNode> nodes = new List<MGSnakeNode>();
	public int maxNodeCount = 20;
	public float maxBendAngle = 45f;
	/// <summary>
	/// Spacing between consecutive nodes, and how far behind the last body new nodes and the tail
	/// are placed.
	/// </summary>
	public float maxDistance = 0.3f;
	public int beginSize = 5;
	public float steerSpeed = 50f;
	public float nodeMoveSpeed = 5f;
	public float nodeRotaSpeed = 5f;
	
	List<MGSnakeNode> firingNodes = new List<MGSnakeNode>();
	public int nodesPerFire = 4;

	public AudioSource asrcMatrixWarn;
	public AudioSource asrcMatrixBeam;

	public MGSnakeNode tail;
	public GameObject prefabBody;

	public int[] callInCount = new int[] { 1, 3 };
	/// <summary>
	/// Public, but Start overwrites it with twice maxDistance.
	/// </summary>
	public float maxScalableDistance;
	float maxDistanceSqr;
	float maxScalableDistanceSqr;
	public float[] callInGap = new float[] { 15f, 20f };

	Transform curBodyPart, prevBodyPart;
	Vector3 prevPos;
	public Transform nodeContainer;


	public AudioClip acCallInWarning;

	Quaternion targRot;
	Vector3 targRotE;
	float prevNodeRotZ;
	float disSqr;

	public void UseSkill_1()
	{
		if (nodes.Count <= 2)
		{
			return;
		}

		firingNodes.Clear();
		// With 12 nodes and nodesPerFire 4: 12 / 4 + 1 = 4, within 1..10. Random.Range(1, 7) on
		// ints returns 1 to 6, so the run ends by index 9 and the head and tail never fire.
		int firingCount = Mathf.Clamp(nodes.Count / nodesPerFire + 1, 1, nodes.Count - 2);
		int startIndex = Random.Range(1, nodes.Count - 1 - firingCount);
		for (int i = startIndex; i < startIndex + firingCount; i++)
		{
			firingNodes.Add(nodes[i]);
			nodes[i].anim.Play("P0_S1");
			nodes[i].enemy.gameObject.SetActive(true);
			nodes[i].isUsingSkill = true;
		}
	}

	public void StopSkill_1()
	{
		if (firingNodes.Count == 0)
		{
			return;
		}
		foreach (MGSnakeNode s in firingNodes)
		{
			if (s.onStopUsingSkill_1 != null)
			{
				s.onStopUsingSkill_1.Invoke();
			}
			s.anim.Play("P0_S1_Out", -1 ,0);
			s.enemy.gameObject.SetActive(false);
		}

		// Rewiring waits one second after the out animation starts.
		StartCoroutine(DelayRearrangeFiringNodes());
	}
	
	IEnumerator DelayRearrangeFiringNodes()
	{
		yield return new WaitForSeconds(1f);
		// Removals during the wait can empty the list, leaving nothing to rewire.
		if (firingNodes.Count == 0)
		{
			yield break;
		}
		foreach (MGSnakeNode s in firingNodes)
		{
			s.isUsingSkill = false;
		}
		// Reindexes and relinks every node from the first remaining firing node to the tail.
		ReorderNodes(firingNodes[0].index);
		firingNodes.Clear();
	}

	IEnumerator CallIn()
	{
		MGDebug.Log(DevId.Syvaza, "----- Initiating Veronica Protocol -----");
		// Clamped so spawns cannot push attached plus split nodes past maxNodeCount; with 20 max,
		// 12 attached and 4 split, at most 4.
		int count = Mathf.Clamp(callInCount.GetRandomBetween(), 1, maxNodeCount - nodes.Count - splittedNodes.Count);
		for (int i = 0; i < count; i++)
		{
			// Random x across the screen width, two units above the top edge.
			MGSnakeNode newNode = PoolUtils.Spawn(prefabBody.transform, 
				new Vector3(Random.Range(-GameManager.screenHalfWidth, GameManager.screenHalfWidth), 
				GameManager.screenHalfHeight + 2), Quaternion.identity).GetComponent<MGSnakeNode>();
			newNode.gameObject.SetActive(true);
			newNode.CallIn();
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator CallInLoop()
	{
		// Reschedules itself after every random 15 to 20 s wait, so it keeps running while the
		// component's coroutines do.
		yield return new WaitForSeconds(callInGap.GetRandomWithin());
		if (nodes.Count + splittedNodes.Count < maxNodeCount)
		{
			StartCoroutine(CallIn());
		}
		StartCoroutine(CallInLoop());
	}

	public void StartCallingIn()
	{
		StartCoroutine(CallInLoop());
	}

	void Start()
    {
		// Needs boss assigned before Start; boss animator speed 2 halves the 1 s matrix move to
		// 0.5 s.
		matrixMoveDur = baseMatrixMoveDur / boss.anim.speed;
		foreach (MGSnakeNode node in nodes)
        {
            node.snake = this;
        }

		tail.transform.SetParent(nodeContainer);

		maxDistanceSqr = maxDistance * maxDistance;

		// Catch-up threshold of twice the spacing, kept squared for comparison; maxDistance 0.3
		// gives 0.6, or 0.36 squared.
		maxScalableDistance = maxDistance * 2f;
		maxScalableDistanceSqr = maxScalableDistance * maxScalableDistance;

		// beginSize 5 adds four bodies; AddNode reads nodes[Count - 2], so nodes must already hold
		// at least two entries.
		for (int i = 0; i < beginSize - 1; i++)
        {
            AddNode();
        }

        prevPos = nodes[0].transform.position;
    }

    void Update()
    {
        Move();
    }

    public void ReorderNodes(int fromIndex = 0)
    {
        // Nodes from fromIndex on get their list index and, except index 0, the node ahead as
        // prevNode.
        for (int i = fromIndex; i < nodes.Count; i++)
        {
            nodes[i].index = i;
            if (i > 0)
            {
                nodes[i].prevNode = nodes[i - 1];
                nodes[i].ReorderPieces();
            }
        }
    }

	public void RemoveNode(MGSnakeNode node, bool despawn = true)
	{
		// Also dropped from the firing list, so StopSkill_1 and the delayed rewiring skip it.
		if (firingNodes.Contains(node))
		{
			firingNodes.Remove(node);
		}
		nodes.Remove(node);
		if (despawn)
		{
			PoolUtils.Despawn(node.transform);
		}
		// Uses the removed node's old index, which is now held by the node that slid into its
		// place.
		ReorderNodes(node.index);
	}

	public void AddNode(MGSnakeNode newNode = null, bool teleport = true)
    {
        if (newNode == null)
        {
            // A fresh node appears maxDistance behind the last body, facing the same way.
            newNode = PoolUtils.Spawn(prefabBody.transform,
				nodes[nodes.Count - 2].transform.position - nodes[nodes.Count - 2].transform.up * maxDistance,
				nodes[nodes.Count - 2].transform.rotation).GetComponent<MGSnakeNode>();
		}
        else if (teleport)
        {
            newNode.transform.position = nodes[nodes.Count - 2].transform.position 
				- nodes[nodes.Count - 2].transform.up * maxDistance;
            newNode.transform.rotation = nodes[nodes.Count - 2].transform.rotation;
		}
		// Resets pooled or rejoining nodes to a plain body at full health and the boss's animator
		// speed.
		newNode.anim.speed = boss.anim.speed;
		newNode.isCallingIn = false;
		newNode.isUsingSkill = false;
		newNode.enemy.health = newNode.enemy.maxHp;
		newNode.snake = this;
		newNode.gameObject.SetActive(true);
		newNode.transform.SetParent(nodeContainer);

		newNode.prevNode = nodes[nodes.Count - 2];
		newNode.ReorderPieces();

		// Inserted at Count - 1, so the tail stays last.
		nodes.Insert(nodes.Count - 1, newNode);

		RearrangeTail();
	}

	public void RearrangeTail()
	{
		tail.prevNode = nodes[nodes.Count - 2];
		tail.transform.position = nodes[nodes.Count - 2].transform.position 
			- nodes[nodes.Count - 2].transform.up * maxDistance;
		tail.transform.rotation = nodes[nodes.Count - 2].transform.rotation;
		tail.ReorderPieces();
	}

    public void Move()
    {
        // Each node follows the nextNodePos point of the node ahead, not its centre.
        for (int i = 1; i < nodes.Count; i++)
        {
            curBodyPart = nodes[i].mTransform;
            prevBodyPart = nodes[i - 1].nextNodePos;

            disSqr = (curBodyPart.position - prevBodyPart.position).sqrMagnitude;
            targRot = Quaternion.LookRotation(Vector3.forward, curBodyPart.position - prevBodyPart.position);
            prevNodeRotZ = nodes[i - 1].transform.rotation.eulerAngles.z;

            // If the node ahead points at 0° and the target is 70° with maxBendAngle 45, the
            // target is clamped to 45°.
            if (Mathf.Abs(Mathf.DeltaAngle(targRot.eulerAngles.z, prevNodeRotZ)) > maxBendAngle)
            {
                targRotE = targRot.eulerAngles;
                targRotE.z = MGUtils.ClampAngle(targRotE.z,
                    prevNodeRotZ - maxBendAngle, prevNodeRotZ + maxBendAngle);
                targRot.eulerAngles = targRotE;
            }

            curBodyPart.rotation = Quaternion.Lerp(curBodyPart.rotation, targRot,
                Time.deltaTime * nodeRotaSpeed);

            // The goal lies maxDistance from the leader along the current offset; with
            // nodeMoveSpeed 5 a node moves 5 units/s, or 15 when more than maxScalableDistance
            // away.
            curBodyPart.position = Vector3.MoveTowards(curBodyPart.position,
				prevBodyPart.position + (curBodyPart.position - prevBodyPart.position).normalized * maxDistance,
				Time.deltaTime * nodeMoveSpeed
				* (disSqr > maxScalableDistanceSqr ? 3 : 1));
        }
	}

	/// <summary>
	/// Waits 12 to 17 s between matrix runs, divided by the boss animator speed.
	/// </summary>
	float[] matrixOuterInterval = new float[] { 12f, 17f };
	
	public int matrixLoopCount = 3;

	int curMatrixLoops;
	public MGArrayTransform[] splitMatrix;
	List<MGSnakeNode> splittedNodes = new List<MGSnakeNode>();

	float baseMatrixMoveDur = 1f;
	float matrixMoveDur;
	float matrixActiveDur = 5f;

	bool isSplitted;

	public void StartMatrixLoop()
	{
		StartCoroutine(MatrixOuterLoop());
	}

	IEnumerator MatrixOuterLoop()
	{
		yield return new WaitForSeconds(matrixOuterInterval.GetRandomWithin() / boss.anim.speed);

		// Waits until skill 1 is idle, no split is running, and enough bodies exist beyond head
		// and tail to fill splitMatrix[0].
		while (firingNodes.Count > 0 || nodes.Count <= 2 || isSplitted || nodes.Count - 2 < splitMatrix[0].transforms.Length)
		{
			yield return new WaitForSeconds(0.1f);
		}
		UseSkill_Matrix();
	}

	public void UseSkill_Matrix()
	{
		isSplitted = true;
		MGSnakeNode node;
		// Each removal moves the next body up to index 1, so the first bodies split off in turn.
		for (int i = 1; nodes.Count > 2; i++)
		{
			if (i > splitMatrix[0].transforms.Length)
			{
				break;
			}
			node = nodes[1];
			// Not despawned: the node stays active and only leaves the chain.
			RemoveNode(node, false);
			splittedNodes.Add(node);
		}

		curMatrixLoops = 0;
		StartCoroutine(MatrixInnerLoop());
	}

	/// <summary>
	/// A dead split node leaves the list, so it is not rejoined and stops counting toward
	/// maxNodeCount; a turn it has not finished is dropped, so it does not fire.
	/// </summary>
	public void SplittedNodeDie(MGSnakeNode node)
	{
		splittedNodes.Remove(node);
		node.container.DOKill();
	}

	IEnumerator MatrixInnerLoop()
	{
		// Each call runs one move round; after matrixLoopCount rounds the nodes rejoin and the
		// outer wait starts again.
		if (curMatrixLoops < matrixLoopCount)
		{
			curMatrixLoops++;
			MatrixMove();
		}
		else
		{
			StopSkill_2();
			StartCoroutine(MatrixOuterLoop());
		}
		yield break;
	}

	void MatrixMove()
	{
		Transform[] targetPoints = splitMatrix.GetRandomELement().transforms;
		targetPoints.Shuffle();

		for (int index = 0; index < splittedNodes.Count; index++)
		{
			// The index and the node are copied so each callback keeps its own node, even after
			// another split node dies and leaves the list.
			int i = index;
			MGSnakeNode node = splittedNodes[i];
			splittedNodes[i].transform.DOKill();
			splittedNodes[i].splitted = true;
			// All moves share matrixMoveDur, so only the first node's completion starts the
			// activation check.
			if (i != 0)
			{
				splittedNodes[i].transform.DOMove(targetPoints[i].position,
					matrixMoveDur, false);
			}
			else
			{
				splittedNodes[i].transform.DOMove(targetPoints[i].position,
					matrixMoveDur, false)
					.OnComplete(() =>
					{
						StartCoroutine(MatrixActivate());
					}); ;
			}

			// The turn uses 30% of the move time and the firing delay the rest; a 1 s move gives
			// 0.3 s and 0.7 s.
			splittedNodes[i].container.DORotateQuaternion(
				Quaternion.LookRotation(Vector3.forward,
				(targetPoints[i].position - splittedNodes[i].transform.position).normalized),
				matrixMoveDur * 0.3f)
				.OnComplete(() =>
				{
					node.DelayTrackFire(matrixMoveDur * 0.7f);
				});
		}
	}

	IEnumerator MatrixActivate()
	{
		// Polls every 0.1 s until no split node is tracking the player, or none are left.
		while (splittedNodes.Count > 0)
		{
			yield return new WaitForSeconds(0.1f);
			bool allIdle = true;
			foreach (MGSnakeNode s in splittedNodes)
			{
				if (s.isTrackingPlayer)
				{
					allIdle = false;
					break;
				}
			}
			if (allIdle)
			{
				break;
			}
		}

		StartCoroutine(MatrixInnerLoop());
	}

	public void StopSkill_2()
	{
		// Survivors rejoin before the tail from where they stand and flash.
		isSplitted = false;
		foreach (MGSnakeNode s in splittedNodes)
		{
			s.StopTrackFire();
			s.splitted = false;
			AddNode(s, false);
			s.Flash();
		}

		// AddNode does not touch splittedNodes, so the list is cleared here after the loop.
		splittedNodes.Clear();
	}
}
