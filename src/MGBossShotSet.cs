/*
 * Plays one shot animation per call, chosen by a timed phase when switchTime is above 0, or
 * otherwise by the first module still alive. Enabling starts a timer that advances SetPhase one
 * step per interval, and each step toggles that phase's object lists. When there is nothing to
 * play, Play runs its stored callback at once.
 */
using System;
using System.Collections;

using UnityEngine;

public class MGBossShotSet : MonoBehaviour
{
    public bool discSkip = false;
    public int discSkipPhase = -1;
    public float switchTime = 0;
    public MGArrayGameObject[] phaseActivateObjects;
    public MGArrayGameObject[] phaseDeactivateObjects;

    public int phaseIndex;
    public Animator anim;
    public string[] animNames;
    public MGBaseModule[] modules;
    Action onComplete;
    private void OnEnable()
    {
        QueueNextPhase();
    }

    Coroutine corQueueNextPhase;
    void QueueNextPhase()
    {
        // Stopping the running timer first keeps a single timer alive, so each phase change
        // restarts the interval.
        if (corQueueNextPhase != null) StopCoroutine(corQueueNextPhase);
        corQueueNextPhase = StartCoroutine(CorQueueNextPhase());
    }
    IEnumerator CorQueueNextPhase()
    {
        if (switchTime > 0)
        {
            // Example: with 3 animations and switchTime 5, phase 0 becomes 1 after 5 s, then 2
            // after 10 s, and the timer stops.
            if (phaseIndex < animNames.Length - 1)
            {
                yield return new WaitForSeconds(switchTime);
                SetPhase(phaseIndex + 1);
            }
        }
    }

    public void SetPhase(int phase)
    {
        // Phases only move forward: a phase at or below the current one, or one without an
        // animation, is ignored.
        if (phaseIndex >= phase || animNames.Length <= phase) return;

        phaseIndex = phase;
        // Once set, discSkip makes GetFirstAlive return -1, so Play ends at once unless timed
        // phases are in use.
        if (discSkipPhase == phase) discSkip = true;

        if (phaseActivateObjects.Length > phase)
            foreach (var go in phaseActivateObjects[phase].gameObjects)
            {
                go.SetActive(true);
            }
        if (phaseDeactivateObjects.Length > phase)
            foreach (var go in phaseDeactivateObjects[phase].gameObjects)
            {
                go.SetActive(false);
            }

        QueueNextPhase();
    }

    public void Play(Action onComplete = null)
    {
        this.onComplete = onComplete;
        int index = 0;
        if (switchTime > 0)
        {
            index = phaseIndex;
        }
        else
        {
            index = GetFirstAlive();
        }
        if (index >= 0)
        {
            anim.Play(animNames[index], -1, 0);
        }
        else
        {
            OnComplete();
        }
    }

    public int GetFirstAlive()
    {
        int id = -1;

        if(!discSkip)
            for (int i = 0; i < modules.Length; i++)
            {
                // A null slot counts as alive, so its animation still plays.
                if (modules[i] == null || (!modules[i].isDead && modules[i].gameObject.activeInHierarchy))
                {
                    id = i;
                    break;
                }
            }

        return id;
    }

    public void OnComplete()
    {
        if (onComplete != null) onComplete();
    }
}
