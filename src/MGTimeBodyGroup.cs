/*
 * Drives a set of MGTimeBody objects as one: recording, forward playback and backward playback are
 * passed to each body, and recording can start a slow-motion dip. SetBodies must be called before
 * the other calls, which loop over the array without a null check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;

using DG.Tweening;


public class MGTimeBodyGroup : MonoBehaviour
{
    MGTimeBody[] bodies;
    public bool destroyBodiesOnSet = true;

    Tween twnSloMo;
    public bool sloMo = true;

    public void Clear()
    {
        // Destroys each body's whole game object, not just the component.
        if (bodies != null)
        {
            foreach (var body in bodies)
            {
                if (body != null)
                    Destroy(body.gameObject);
            }
        }
    }

    public void StartRecording()
    {
        if (sloMo)
        {
            MGUtils.KillTween(twnSloMo);
            Time.timeScale = 1;
            // Time.timeScale eases from 1 down to 0.1, and the yoyo loop then brings it back to 1.
            // Each half lasts maxRecordTime of tween time, so 2.9 s in total at the default 1.45.
            twnSloMo = DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, .1f, MGTimeBody.maxRecordTime)
                .SetEase(Ease.InQuart).SetLoops(2, LoopType.Yoyo);
        }
        foreach (var body in bodies)
        {
            body.StartRecording();
        }
    }

    public void PlayForward(bool fromStart = false)
    {
        foreach (var body in bodies)
        {
            body.PlayForward(fromStart);
        }
    }

    public void PlayBackward(bool fromEnd = false)
    {
        foreach (var body in bodies)
        {
            body.PlayBackward(fromEnd);
        }
    }

    /// <summary>
    /// With destroyBodiesOnSet, destroys the game objects of the previous bodies before taking the
    /// new array.
    /// </summary>
    public void SetBodies(MGTimeBody[] bodies)
    {
        if (destroyBodiesOnSet)
            Clear();

        this.bodies = bodies;
    }
}
