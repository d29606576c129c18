/*
 * Makes a web that pulls the player for a limited time after the player touches it, with only one
 * web pulling at once through the static pullingWeb. curDur is -1 when idle and counts down from
 * stickDuration while pulling. Pulling ends when the countdown runs out, when the player gets
 * farther away than breakDistance, or when another web starts pulling. On enable, the web pops in
 * and later shrinks after lifeTime.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MGSpiderWeb : MonoBehaviour
{
    public static MGSpiderWeb pullingWeb;

    public GameObject objLink;

    public float breakDistance = 4;

    public float stickDuration = 3;
    public float pullForce = 30;

    private float curDur = -1;

    public float lifeTime = 4.6f;

    public float[] stopTime = new float[] { 0.3f, 0.5f };
    public MGPullPlayer puller;

    private void Update()
    {
        // When the countdown drops to 0 or below but is still above -1, the next frame calls
        // StopPulling, which resets it to -1.
        if (curDur > 0)
        {
            curDur -= Time.deltaTime;
        }
        else if (curDur > -1)
        {
            StopPulling();
        }

        // A breakDistance of 0 or less turns off the distance break.
        if (curDur > -1 && breakDistance > 0)
        {
            if ((PlayerController.Instance.transform.position - transform.position).magnitude > breakDistance)
            {
                StopPulling();
            }
        }
    }

    public void StartPulling()
    {
        // Any other web that is pulling is stopped first, so the static slot always names the
        // active web.
        if (pullingWeb != null && pullingWeb != this)
        {
            pullingWeb.StopPulling();
        }

        pullingWeb = this;

        curDur = stickDuration;

        puller.enabled = true;

        if (objLink != null)
        {
            objLink.SetActive(true);
        }
    }

    public void StopPulling()
    {
        if (pullingWeb == this)
        {
            pullingWeb = null;
        }
        curDur = -1;
        puller.enabled = false;

        if (objLink != null)
        {
            objLink.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A web can start pulling only while idle, with no web pulling, during play, and only on
        // the player's own collider.
        if (curDur <= -1 && pullingWeb == null && GameManager.state == GameManager.State.Playing && collision.gameObject == PlayerController.Instance.gameObject)
        {
            StartPulling();
        }
    }

    private void OnEnable()
    {
        if (puller == null)
        {
            // The puller is created or fetched once, given pullForce, and kept disabled until a
            // pull starts.
            puller = gameObject.GetOrAddComponent<MGPullPlayer>();
        }
        puller.speed = pullForce;

        puller.enabled = false;
        // Pops in from 0.1 to full scale over 0.5 seconds, and after lifeTime shrinks to 0.001
        // over 0.3 seconds.
        transform.localScale = Vector3.one * 0.1f;
        transform.DOScale(1, 0.5f).SetEase(Ease.InElastic);

        StartCoroutine(DelayHide());
    }

    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(lifeTime);

        transform.DOScale(0.001f, 0.3f);
    }

    private void OnDisable()
    {
        if (pullingWeb == this)
        {
            pullingWeb = null;
        }
    }
}
