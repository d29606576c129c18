/*
 * Drives a worm enemy made of a chain of nodes that trail behind the head with limited bending and
 * pulse in a staggered wave. While the worm's webber is linked, it charges a heal percentage and
 * grows fatter. When the head sinks below a fixed screen height, it heals its heal target by the
 * charged share, then fades out and returns to the pool. One material instance is shared by every
 * sprite so that a single fade component covers the whole body.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGWorm : MonoBehaviour
{
	public MGSpawnWorms spawner;
	public Enemy enemy;
	public SineWaveMove nav;
	public MGWebber webber;
	public Collider2D col;
	public Transform prefabFxHeal;
	public ParticleSystem psChargeLink;
	public float chargeTime = 3f;
	public float maxHealPercent = 5f;
	private float healPerSec;
	private float actualHealPercent;
	public Enemy healTarget;
	public GameObject prefabNode;
	public float headNextY = 0.03f;
	public float bodyNextY = 0.2f;
	public int nodeCount = 6;
	public List<MGWormNode> nodes;
	public float maxBendAngle = 45f;
	public float nodeMoveSpeed = 7f;
	public float nodeRotaSpeed = 7f;
	private SpriteRenderer[] allSrs;
	private Material fadeMatInstance;
	private MGFadeMaterialValue mgFadeMatVal;
	/// <summary>
	/// Head height that ends the worm's life: 70 percent of the half screen height below the
	/// screen's centre line.
	/// </summary>
	private static float finishLifeY = -GameManager.screenHalfHeight * 0.7f;
	//bodyPart
	private float chargeProgress;
	private float initScale = 0.7f;
	private float fatAddScale = 0.55f;
	private float bodyTweenDur = 1f;
	private Transform curBodyPart;
	private Vector3 prevBodyPos;
	private Quaternion targRot;
	private Vector3 targRotE;
	private float prevNodeRotZ;

	private void Awake() {
		mgFadeMatVal = gameObject.AddComponent<MGFadeMaterialValue>();
		mgFadeMatVal.enabled = false;

		allSrs = GetComponentsInChildren<SpriteRenderer>();
		// One material copy shared by all renderers lets a single value fade the whole body.
		fadeMatInstance = new Material(allSrs[0].material);
		mgFadeMatVal.mat = fadeMatInstance;
		mgFadeMatVal.dur = 2f;
		foreach (SpriteRenderer sr in allSrs) {
			sr.material = fadeMatInstance;
		}
	}

	private IEnumerator FadeOut() {
		// The collider turns off at once so the fading worm can no longer be hit; the 2 s wait
		// matches mgFadeMatVal.dur.
		col.enabled = false;
		mgFadeMatVal.enabled = true;
		yield return new WaitForSeconds(2f);
		mgFadeMatVal.enabled = false;
		PoolUtils.Despawn(transform);
	}

	//死亡且生命週期完畢
	public void OnFinishLifeCycle() {
		// FadeOut enables the fade component before its first yield, so later calls while the head
		// stays low skip this heal block.
		if (!mgFadeMatVal.enabled && actualHealPercent > 0f) {
			// Heals the target by the charged share of its max hp, up to maxHealPercent.
			if (healTarget != null)
				healTarget.health = Mathf.Min(healTarget.hp + healTarget.maxHp * Mathf.Min(actualHealPercent, maxHealPercent) / 100f, healTarget.maxHp);
			ParticleSystem ps = PoolUtils.Spawn(prefabFxHeal, nodes[0].transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
			ps.GetComponent<MGAttachTransform>().target = nodes[0].transform;
			ps.gameObject.SetActive(true);
			ps.Play();
		}

		StartCoroutine(FadeOut());
	}

	private void OnEnable() {
		if (spawner != null)
			spawner.worms.AddDistinct(this);

		// A worm needs at least a head and a tail before it is laid out.
		if (nodes.Count < 2)
			return;
		foreach (MGWormNode node in nodes) {
			node.container.localScale = Vector3.one * initScale;
		}

		mgFadeMatVal.enabled = false;
		mgFadeMatVal.SetVal(1f);
		col.enabled = true;
		AddNodes();
		nav.transform.localPosition = Vector3.zero;
		nodes[0].transform.localPosition = Vector3.zero;
		RepositionNodes();
		StartCoroutine(_TweenBody());

		// With the defaults, 5 percent over 3 seconds charges about 1.67 percent per second.
		healPerSec = maxHealPercent / chargeTime;
		actualHealPercent = 0f;
	}

	private void OnDisable() {
		if (spawner != null)
			spawner.worms.Remove(this);
	}

	private void AddNodes() {
		if (nodes.Count < nodeCount) {
			// New nodes are inserted before the last entry so the tail stays at the end; from head
			// and tail with nodeCount 6, inserts at 1 to 4 leave the tail at index 5.
			for (int i = nodes.Count - 1; i < nodeCount - 1; i++) {
				nodes.Insert(i, Instantiate(prefabNode).GetComponent<MGWormNode>());
				nodes[i].name = "Node (" + i + ")";
				nodes[i].transform.SetParent(nodes[0].transform.parent);
				// Each node sorts one step behind the one in front, so the head draws on top.
				nodes[i].GetComponent<SpriteRenderer>().sortingOrder = nodes[0].GetComponent<SpriteRenderer>().sortingOrder - i;
				// Added after Awake, the node takes the shared fade material here.
				nodes[i].GetComponent<SpriteRenderer>().material = fadeMatInstance;
			}

			nodes[nodes.Count - 1].GetComponent<SpriteRenderer>().sortingOrder = nodes[0].GetComponent<SpriteRenderer>().sortingOrder - nodes.Count + 1;
		}
	}

	private void RepositionNodes() {
		nav.transform.localPosition = Vector3.zero;
		nodes[0].transform.localPosition = Vector3.zero;
		nodes[0].transform.localRotation = Quaternion.identity;
		for (int i = 1; i < nodes.Count; i++) {
			// Places each node along the previous node's up axis; the first gap is the short head
			// gap, the rest are body gaps.
			nodes[i].transform.position = nodes[i - 1].transform.position + nodes[i - 1].transform.up * (i == 1 ? headNextY : bodyNextY);
			nodes[i].transform.rotation = nodes[i - 1].transform.rotation;
		}
	}

	private IEnumerator _TweenBody() {
		if (nodes == null || nodes.Count == 0) yield break;
		// Staggers the pulse start across nodes, e.g. 1/6 s apart for six nodes, so a wave runs
		// down the body.
		float twnGap = bodyTweenDur / nodes.Count;
		foreach (MGWormNode node in nodes) {
			Transform trans = node.transform;
			trans.DOKill();
			trans.localScale = Vector3.one;
		}
		for (int i = 0; i < nodes.Count; i++) {
			Transform trans = nodes[i].transform;
			// The pulse scales the node transform itself, while charging resizes node.container,
			// so the two effects are set on separate transforms.
			trans.DOScale(1.2f, bodyTweenDur).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
			yield return new WaitForSeconds(twnGap);
		}
	}

	private void Update() {
		SnakeSim();

		if (webber.isLinked) {
			// The charge stops at maxHealPercent, so the worm grows no further once fully charged.
			actualHealPercent = Mathf.Min(actualHealPercent + healPerSec * Time.deltaTime, maxHealPercent);
			chargeProgress = actualHealPercent / maxHealPercent;
			foreach (MGWormNode node in nodes) {
				// Grows the body from 0.7 at no charge to 1.25 at full charge.
				node.container.localScale = Vector3.one * (initScale + chargeProgress * fatAddScale);
			}
			psChargeLink.transform.position = Player.Instance.transform.position;
			if (!psChargeLink.gameObject.activeSelf)
				psChargeLink.gameObject.SetActive(true);
		} else {
			if (psChargeLink.gameObject.activeSelf)
				psChargeLink.gameObject.SetActive(false);
		}

		if (nodes[0].transform.position.y <= finishLifeY) {
			OnFinishLifeCycle();
		}
	}

	public void SnakeSim() {
		if (nodes.Count < 2)
			return;
		for (int i = 1; i < nodes.Count; i++) {
			curBodyPart = nodes[i].transform;
			prevBodyPos = nodes[i - 1].transform.position + nodes[i - 1].transform.up * (i == 1 ? headNextY : bodyNextY);
			// Points the node's up axis from its anchor toward the node, so it faces away from the
			// node ahead.
			targRot = Quaternion.LookRotation(Vector3.forward, curBodyPart.position - prevBodyPos);
			prevNodeRotZ = nodes[i - 1].transform.rotation.eulerAngles.z;
			// Limits the angle between neighbouring nodes to maxBendAngle so the body cannot fold
			// back on itself.
			if (Mathf.Abs(Mathf.DeltaAngle(targRot.eulerAngles.z, prevNodeRotZ)) > maxBendAngle) {
				targRotE = targRot.eulerAngles;
				targRotE.z = MGUtils.ClampAngle(targRotE.z, prevNodeRotZ - maxBendAngle, prevNodeRotZ + maxBendAngle);
				targRot.eulerAngles = targRotE;
			}
			curBodyPart.rotation = Quaternion.Lerp(curBodyPart.rotation, targRot, Time.deltaTime * nodeRotaSpeed);
			// Frame-rate scaled easing: at 60 fps and speed 7, each frame closes about 12 percent
			// of the remaining gap.
			curBodyPart.position = Vector3.Lerp(curBodyPart.position, prevBodyPos, Time.deltaTime * nodeMoveSpeed);
		}
	}
}
