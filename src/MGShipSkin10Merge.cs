/*
 * Merged-ship form of the ship-10 skin: on each enable, before the base enable, it hands its main
 * lasers and its skill, animator and ball objects to Player.Instance and its ship10Controller.
 */
using UnityEngine;
using DG.Tweening;

public class MGShipSkin10Merge : MGMergeShipSkin {
    public Ship10Controller ship10ctrl;
    public GameObject skillShip10;
    public Animator animShip10;
    public GameObject[] ballShip10;
    public LineRenderer lazeMainLeft10, lazeMainRight10, lazeVienLeft10, lazeVienRight10;
    public ParticleSystem[] psLaserMuzzle10, psLaserImpact10;

    protected override void OnEnable() {
        SetSkinProps();
        base.OnEnable();
    }

    public override void SetSkinProps() {
        // Does nothing when no Player instance exists.
        if (Player.Instance != null) {
            Player.Instance.lazeMainLeft10 = lazeMainLeft10;
            Player.Instance.lazeMainRight10 = lazeMainRight10;
            Player.Instance.ship10Controller.skillShip10 = skillShip10;
            Player.Instance.ship10Controller.animShip10 = animShip10;
            Player.Instance.ship10Controller.ballShip10 = ballShip10;
        }
    }
}
