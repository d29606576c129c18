/*
 * Sets this ball's damage on each enable from the ship controller's damage table, indexed by the
 * player's current bullet level.
 */
using UnityEngine;

public class BallProtectShip10 : MonoBehaviour
{
    //Variable
    public Ship10Controller ship10Controller;
    public float dmg;

    private void OnEnable()
    {
        dmg = ship10Controller.dmgBall[PlayerController.Instance.levelBull];
    }
}
