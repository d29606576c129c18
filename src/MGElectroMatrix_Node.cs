/*
 * Drives one node of the chain. Each frame it eases toward targetPos, it bobs its float container
 * with endless random tweens, and on enable it pops its container in with a delayed scale tween.
 * Link primes the next node, waits linkNextDelay, points the beam and the collider line at it,
 * then runs the next node's Link as a coroutine on the owner; the last node reports to the owner
 * instead. ClearLink collapses the beam and collider, and Disappear scales the node out and
 * deactivates it.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class MGElectroMatrix_Node : MonoBehaviour {
    public int index = -1;
    public float linkNextDelay = 1;
    float moveSpeed = 1.5f;

    public AudioClip acLinked;
    public MGElectroMatrix owner;
    public MGElectroMatrix_Node nextNode;
    public LineBeamAnimator lbaLink;
    public ParticleSystem psPrepLink;
    public ParticleSystem psLinked;
    public Transform container;
    public MGBoxCol2DLine lineBox;
    Tween twn;
    public Vector3 targetPos;

    public Transform floatContainer;
    public float floatRange = 0.25f;
    float floatDur = 1;
    Tween twnFloat;

    void Update(){
        if (targetPos != transform.position){
            // Lerp by deltaTime times moveSpeed closes about 1.5 times deltaTime of the remaining
            // gap per frame, so the motion slows as the node nears its target.
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * moveSpeed);
        }
    }

    void DoFloat(){
        // Each finished move starts the next one toward a fresh random offset within plus or minus
        // floatRange, so the bob continues until the tween is killed.
        twnFloat = floatContainer.DOLocalMove(new Vector3(
            UnityEngine.Random.Range(-floatRange, floatRange),
            UnityEngine.Random.Range(-floatRange, floatRange)
        ), floatDur).SetEase(Ease.InOutQuad).OnComplete(DoFloat);
    }

    void OnEnable(){
        ClearLink();

        if (twn != null && twn.IsActive())
            twn.Kill();

        container.localScale = Vector3.one * 0.01f;
        container.gameObject.SetActive(false);

        StartCoroutine( DelayAppear() );

        if (twnFloat != null && twnFloat.IsActive())
            twnFloat.Kill();

        DoFloat();
    }

    public void ClearLink(){
        lbaLink.endObj = lbaLink.startObj;
        lbaLink.startPos = lbaLink.endPos = Vector3.zero;

        if (lineBox.box != null)
            lineBox.box.enabled = false;
        // Without a target the line keeps its box off.
        lineBox.target = null;

        psLinked.Stop(true);
    }

    IEnumerator DelayAppear(){
        yield return new WaitForSeconds(0.3f);
        container.gameObject.SetActive(true);
        twn = container.DOScale(1, 0.4f).SetEase(Ease.OutElastic).OnComplete( () => {
            // Only the head node starts the chain, and only once its appearance tween finishes.
            if (index == 0){
                StartCoroutine( Link() );
            }
        });
    }

    public void PlayAnimLinked(){
        psLinked.Play(true);
    }

    public IEnumerator Link(){
        if (nextNode == null){
            owner.OnLinkComplete();
            yield break;
        }

        nextNode.PlayPrepAnim();
        yield return new WaitForSeconds(linkNextDelay);
        lbaLink.endObj = nextNode.lbaLink.transform;
        lbaLink.UpdateBeam();

        if (lineBox.box != null)
            lineBox.box.enabled = true;

        lineBox.target = nextNode.transform;
        lineBox.UpdateLine();
        nextNode.PlayAnimLinked();

        owner.StartCoroutine( nextNode.Link() );

        if (index == 0)
            psLinked.Play(true);
    }

    public void PlayPrepAnim(){
        psPrepLink.Play(true);
    }

    public void Disappear(){
        ClearLink();

        if (twn != null && twn.IsActive())
            twn.Kill();

        twn = container.DOScale(0.01f, 0.3f).OnComplete( () => {
            gameObject.SetActive(false);
        });
    }
}
