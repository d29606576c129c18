/*
 * Show sets the "Run" trigger on the assigned Animator.
 */
using UnityEngine;

public class DropCrystalView : Singleton<DropCrystalView> {
    public Animator anim;
    public void Show()
    {
        anim.SetTrigger("Run");
    }
}
