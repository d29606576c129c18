/*
 * Relays animation events to other animators: PlaySideAnim restarts one state from time 0 on every
 * side animator, and PlayEvolveAnim does so on evolveAnim only when it is assigned.
 */
using UnityEngine;

public class MGSpaceshipAnimEvent : MGBaseAnimEvent
{
    public Animator[] sides;
    public Animator evolveAnim;
    public int evolveAnimIndex;

    public void PlaySideAnim(string state)
    {
        foreach (Animator anim in sides)
        {
            anim.Play(state, -1, 0);
        }
    }

    public void PlayEvolveAnim(string state)
    {
        if (evolveAnim != null)
        {
            evolveAnim.Play(state, -1, 0);
        }
    }

    public void Evolve_OnFinishAnim_Intro()
    {

    }

    public void Evolve_OnFinishAnim_Outro()
    {

    }

    public void Evolve_OnStartAnim_Outro()
    {

    }
}
