/*
 * Runs a helper ship that sits beside the player for a limited time, follows a slot next to it and
 * fires one of five weapon styles on a timer. OnEnable reads the lifetime and power level, and
 * CheckState then turns the level into a tier plus per-weapon delay, damage, speed and wait
 * values. Each frame, Update counts the lifetime down, steers the ship toward its slot, adds to
 * the shot timer and calls Shoot. Shoot calls Fire once the delay is reached, and Fire dispatches
 * by typeMiniShip to bullet spawns, homing rockets, a pulsed raycast laser or short lightning
 * strikes. The slot counters miniLeft, miniRight and replaceTurn on GameManager are shared with
 * other code and are cleared when this ship leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MiniShipController : MonoBehaviour
{
    /// <summary>
    /// Picks the weapon, 1 to 5, in both CheckState and Fire. Any other value matches no case
    /// there, so no values are set and nothing is fired.
    /// </summary>
    public int typeMiniShip;
    /// <summary>
    /// Used directly as an index into the 11-entry tables below, so it must stay within 0..10 or
    /// CheckState throws. OnEnable overwrites the Inspector value.
    /// </summary>
    [Range(0, 10)] public int levelPower;
    /// <summary>
    /// 1 ties this ship to GameManager.miniLeft and 2 to miniRight; both OnDisable and expiry clear
    /// the matching counter. OnDisable resets this field to 0.
    /// </summary>
    public int posOrder;
    public float timeLife;
    public Image imgTimeLife;
    /// <summary>
    /// Left1 and Right1 are the normal slots beside the player. Left2 and Right2 are used when the
    /// ship crosses over and the slot on that side is already taken.
    /// </summary>
    public Transform targetLeft1;
    public Transform targetLeft2;
    public Transform targetRight1;
    public Transform targetRight2;

    /// <summary>
    /// Each table is indexed by levelPower. For example, a type 1 ship at level 3 deals 3 damage at
    /// speed 25. Type 2 reuses speedBulletMini1, and types 4 and 5 have no speed table.
    /// </summary>
    private float[] dmgBulletMini1 = { 2, 2.5f, 3, 3f, 3.5f, 3.5f, 4, 4, 4.5f, 4.5f, 5 };
    private float[] speedBulletMini1 = { 23, 25, 27, 25, 27, 28, 30, 32, 33, 34, 35 };
    private float[] dmgBulletMini2 = { 1.2f, 1.6f, 2, 2.5f, 3.5f, 4.5f, 5.5f, 6, 7, 7.5f, 8 };
    private float[] dmgBulletMini3 = { 5, 8, 10, 10, 12, 14, 16, 18, 20, 22, 25 };
    private float[] speedBulletMini3 = { 15, 17, 18, 18, 19, 20, 21, 22, 23, 24, 25 };
    private float[] dmgBulletMini4 = { 1, 2, 2.5f, 5, 8, 10, 13, 16, 19, 22, 26 };
    private float[] dmgBulletMini5 = { 7, 10, 15, 25, 35, 45, 30, 35, 40, 45, 50 };

    /// <summary>
    /// Recomputed by CheckState for type 4. FireLazeMini4 also uses it to set the sideways spacing
    /// of the two edge rays.
    /// </summary>
    private float widthLaser = 0.2f;
    /// <summary>
    /// Fraction of the remaining distance covered per Update call by Vector3.Lerp, so the ship
    /// closes 15% of the gap each frame and its approach speed depends on frame rate.
    /// </summary>
    private float speedMove = 0.15f;

    private Transform mTrans;
    /// <summary>
    /// Layers that both the CircleCast targeting and the laser Raycasts can hit.
    /// </summary>
    public LayerMask maskCheck;
    public Transform playerTrans;
    [Header("Miniship 4")]
    public GameObject laserObj;
    public LineRenderer bulletLaser;
    /// <summary>
    /// Interval between laser damage ticks; set to 0.2 s in CheckState.
    /// </summary>
    WaitForSeconds waitLaseFire;

    [Header("Miniship 5")]
    public GameObject thunderObjLeft;
    public GameObject thunderObjRight;
    public LineRenderer lrThunderLeft;
    public LineRenderer lrThunderRight;
    /// <summary>
    /// Set only when a strike actually hits something. Update then watches the target and calls
    /// StopThunder early once the target object has been destroyed.
    /// </summary>
    private bool isFireThunderLeft;
    private bool isFireThunderRight;
    private GameObject thunderTargetLeft;
    private GameObject thunderTargetRight;

    private Vector3 posThunder;
    private Vector3 posFire;
    private Vector3 posFireSub;
    private float damage;
    private float speedFire;
    /// <summary>
    /// Seconds that sec must reach before Shoot calls Fire.
    /// </summary>
    private float shootDelay;
    private float sec;
    private bool isFly;
    /// <summary>
    /// Meaning depends on type: the gap between bursts for types 1 to 3, how long the laser stays
    /// on for type 4, and how long a strike lasts for type 5.
    /// </summary>
    WaitForSeconds waitFire;
    State_Miniship stateMini;
    /// <summary>
    /// Local position captured on enable. It is restored on disable and after the fly-away tween,
    /// so the next activation starts from the same spot.
    /// </summary>
    private Vector3 savePosition;
    /// <summary>
    /// Update re-enters the expiry branch every frame until the tween disables the object; this
    /// flag keeps the fly-away sound to a single play.
    /// </summary>
    private bool isSound;
    /// <summary>
    /// Full lifetime, used as the denominator of the lifetime bar fill.
    /// </summary>
    private float timeCurrent;
    private RaycastHit2D thunderHitLeft;
    private RaycastHit2D thunderHitRight;

    /// <summary>
    /// Order matters here: levelPower must be final before CheckState indexes the tables with it,
    /// and mTrans must be cached before Update uses it.
    /// </summary>
    private void OnEnable()
    {
        isSound = false;

         timeLife = CalculatorDroneTime();
        Debug.Log("timeLife:" + timeLife);
        CalculatorDroneTime();
        isFly = false;
        mTrans = gameObject.transform;
        // Captured before any movement so that OnDisable and the fly-away tween can put the ship
        // back.
        savePosition = mTrans.localPosition;
        levelPower = ItemManager.Instance.GetPowerMiniShip(typeMiniShip);

        // In level scene 0 the ship is forced to maximum power, whatever ItemManager returns.
        if (GameManager.levelScene == 0)
        {
            levelPower = 10;
        }

        CheckState();
        Debug.Log(shootDelay + " " + speedFire + " " + damage);
    }

    /// <summary>
    /// Stopping coroutines ends any burst, laser tick or strike still in progress, so none of them
    /// outlives the ship.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        mTrans.localPosition = savePosition;

        // Frees this ship's slot so that the ship on the other side goes back to its inner target.
        if(posOrder == 1)
        {
            GameManager.Instance.miniLeft = 0;
        }else if(posOrder == 2)
        {
            GameManager.Instance.miniRight = 0;
        }

        posOrder = 0;

        // replaceTurn is reset only once neither slot is occupied.
        if(GameManager.Instance.miniLeft == 0 && GameManager.Instance.miniRight == 0)
        {
            GameManager.Instance.replaceTurn = 0;
        }

        
    }

    /// <summary>
    /// Lifetime is the base LIFE_TIME_MINI plus 2 seconds per point of the CardDroneTime
    /// preference, which defaults to 0. For example, a bonus of 3 adds 6 seconds. The result is
    /// also stored in timeCurrent for the bar.
    /// </summary>
    public float CalculatorDroneTime()
    {
        float time = 0;

        int timeBonus = PlayerPrefs.GetInt("CardDroneTime", 0);

        time = SyncDataUtil.LIFE_TIME_MINI + (timeBonus * 2);

        timeCurrent = time;

        return time;
    }

    /// <summary>
    /// Levels map to tiers as follows: 0 to 2 is STATE1, 3 to 4 STATE2, 5 to 6 STATE3, 7 to 8
    /// STATE4, and 9 to 10 STATE5. The tier picks the shot pattern inside each fire routine.
    /// </summary>
    private void CheckState()
    {
        if (levelPower <= 2)
        {
            stateMini = State_Miniship.STATE1;
        } else if (levelPower > 2 && levelPower <= 4)
        {
            stateMini = State_Miniship.STATE2;
        } else if (levelPower > 4 && levelPower <= 6)
        {
            stateMini = State_Miniship.STATE3;
        } else if (levelPower > 6 && levelPower <= 8)
        {
            stateMini = State_Miniship.STATE4;
        } else if (levelPower > 8 )
        {
            stateMini = State_Miniship.STATE5;
        }

        switch (typeMiniShip)
        {
            case 1:
                // The cast to float keeps the division fractional; integer division would give 0
                // here. For example, level 6 gives 0.8 - 6/30 = 0.6 s between volleys, speed 28
                // and damage 3.5.
                shootDelay = 0.8f - (float)levelPower / 30;
                speedFire = speedBulletMini1[levelPower];
                damage = dmgBulletMini1[levelPower];
                waitFire = new WaitForSeconds(0.01f);
                break;
            case 2:
                // At level 10 this gives 1.3 - 0.5 = 0.8 s.
                shootDelay = 1.3f - (float)levelPower / 20;
                speedFire = speedBulletMini1[levelPower];
                damage = dmgBulletMini2[levelPower];
                waitFire = new WaitForSeconds(0.1f);
                break;
            case 3:
                // At level 10 this gives 2.5 - 0.5 = 2.0 s between rocket bursts.
                shootDelay = 2.5f - (float)levelPower / 20;
                speedFire = speedBulletMini3[levelPower];
                damage = dmgBulletMini3[levelPower];
                waitFire = new WaitForSeconds(0.1f);
                break;
            case 4:
                // The first laser fires after 1 s. Each laser then sets this value to 5 - L/10
                // seconds as it starts.
                shootDelay = 1f;
                damage = dmgBulletMini4[levelPower];
                // Width grows by 0.03 per level, from 0.2 at level 0 to 0.5 at level 10. It is
                // applied to both ends of the line renderer.
                widthLaser = 0.2f + 0.03f * levelPower;
                waitFire = new WaitForSeconds(2.5f);
                bulletLaser.startWidth = widthLaser;
                bulletLaser.endWidth = widthLaser ;
                waitLaseFire = new WaitForSeconds(0.2f);
                break;
            case 5:
                // At level 10 this gives a 1.5 s delay and a line width multiplier of 0.3 + 0.5 =
                // 0.8.
                shootDelay = 2f - (float)levelPower / 20;
                damage = dmgBulletMini5[levelPower];
                waitFire = new WaitForSeconds(0.3f);
                posThunder.Set(0.3f, 0, 0);
                lrThunderLeft.widthMultiplier = 0.3f + (float)levelPower / 20;
                lrThunderRight.widthMultiplier = 0.3f + (float)levelPower / 20;

                break;
        }
    }

    private void Update()
    {
        timeLife -= Time.deltaTime;

        // Once expired, this branch runs every frame until the tween's OnComplete deactivates the
        // object, and that deactivation triggers OnDisable.
        if(timeLife <= 0)
        {
            imgTimeLife.fillAmount = 0;
            // The slot is freed at once rather than after the tween, so the other ship can
            // retarget while this one is leaving.
            if (posOrder == 1)
            {
                GameManager.Instance.miniLeft = 0;
            }
            else if (posOrder == 2)
            {
                GameManager.Instance.miniRight = 0;
            }
            if (typeMiniShip == 4)
            {
                laserObj.SetActive(false);
            }

            if(!isSound)
            {
                SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_FLY);
                isSound = true;
            }

            // Ships in slot 1 fly to local x -650 and any other ship to +650, over 0.25 s. The
            // original position is then restored before the ship is hidden.
            if(posOrder == 1)
            {
                mTrans.DOLocalMoveX(-650, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                    mTrans.localPosition = savePosition;
                    gameObject.SetActive(false);
                });
            } else
            {
                mTrans.DOLocalMoveX(650, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                    mTrans.localPosition = savePosition;
                    gameObject.SetActive(false);
                });
            }

            // Returning here skips movement and firing for the expired ship.
            return;
        } else
        {
            // Level scene 0 leaves the bar untouched.
            if(GameManager.levelScene != 0)
            {
                imgTimeLife.fillAmount = timeLife / timeCurrent;
            }

        }

        // DOMoveY is issued on every frame of the Win state. isFly makes sure that stopping the
        // lightning and the 2 s hide coroutine happen only once.
        if (GameManager.state == GameManager.State.Win)
        {

            mTrans.DOMoveY(1000, 2).SetEase(Ease.InQuad);
            if (!isFly)
            {
                if (typeMiniShip == 5)
                {
                    StopThunder();
                }

                StartCoroutine(WaitHide());
                isFly = true;
            }

        } else
        {
            // A slot 1 ship crosses to the right side when the player is left of x -2.5. It takes
            // targetRight1 if the right slot is free and targetRight2 if not. Slot 2 mirrors this
            // at x 2.5.
            if (posOrder == 1)
            {
                if (playerTrans.position.x < -2.5f)
                {
                    if (GameManager.Instance.miniRight == 0)
                    {
                        mTrans.position = Vector3.Lerp(mTrans.position, targetRight1.position, speedMove);
                    }
                    else
                    {
                        mTrans.position = Vector3.Lerp(mTrans.position, targetRight2.position, speedMove);
                    }

                }
                else
                {
                    mTrans.position = Vector3.Lerp(mTrans.position, targetLeft1.position, speedMove);
                }
            }
            else if (posOrder == 2)
            {
                if (playerTrans.position.x > 2.5f)
                {
                    if (GameManager.Instance.miniLeft == 0)
                    {
                        mTrans.position = Vector3.Lerp(mTrans.position, targetLeft1.position, speedMove);
                    }
                    else
                    {
                        mTrans.position = Vector3.Lerp(mTrans.position, targetLeft2.position, speedMove);
                    }

                }
                else
                {
                    mTrans.position = Vector3.Lerp(mTrans.position, targetRight1.position, speedMove);
                }
            }

            // sec keeps growing every non-win frame, and Shoot resets it only after a shot is
            // fired.
            sec += Time.deltaTime;
            Shoot();



            // A destroyed target compares equal to null in Unity. StopThunder then hides both
            // sides, not just the side whose target is gone.
            if (isFireThunderLeft)
            {
                if (thunderTargetLeft == null)
                {
                    StopThunder();
                }
            }
            if (isFireThunderRight)
            {
                if (thunderTargetRight == null)
                {
                    StopThunder();
                }
            }
        }


    }

    IEnumerator WaitHide()
    {
        // The 2 s wait equals the duration of the fly-up tween started in Update.
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Outside the Playing state no shot is fired, but sec is not reset. A ship whose delay has
    /// passed therefore fires on the first playing frame.
    /// </summary>
    private void Shoot()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        if (sec < shootDelay)
        {
            return;
        }

        Fire();
        // Any time past the delay is dropped. For example, with a 0.6 s delay and sec at 0.62, the
        // next shot still waits a full 0.6 s.
        sec = 0f;
    }

    private void Fire()
    {
        switch (typeMiniShip)
        {
            case 1:
                StartCoroutine(FireMiniShip1());
                break;
            case 2:
                FireMiniShip2();
                break;
            case 3:
                StartCoroutine(FireMiniShip3());
                break;
            case 4:
                StartCoroutine(FireMiniShip4());
                break;
            case 5:
                
                // At level 6 and above, type 5 strikes from both sides at once. Below that it
                // fires only the left routine, which then casts from the ship's centre.
                if(levelPower >=6)
                {
                    StartCoroutine(FireMiniShip5_Left());
                    StartCoroutine(FireMiniShip5_Right());
                    
                } else
                {
                    StartCoroutine(FireMiniShip5_Left());

                }

                break;
        }
    }

    /// <summary>
    /// Tier patterns: STATE1 fires 1 bullet; STATE2 fires 2 bullets at x ±0.1; STATE3 fires 3 at 0
    /// and ±0.15; STATE4 fires a ±0.1 pair, then a ±0.2 pair one waitFire later; STATE5 fires the
    /// centre, then ±0.1, then ±0.2. posFire is taken once per volley, so later pairs spawn where
    /// the ship was when the volley began.
    /// </summary>
    IEnumerator FireMiniShip1()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_1_2);
        switch (stateMini)
        {
            case State_Miniship.STATE1: // 1 vien
                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip1(posFire);

                break;
            case State_Miniship.STATE2: // 2 vien

                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                break;
            case State_Miniship.STATE3: // 3 vien

                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip1(posFire);

                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                break;
            case State_Miniship.STATE4: // 4 vien

                posFire = mTrans.position;
                posFire.y += 0.2f;
                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip1(posFire+posFireSub);

                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                yield return waitFire;

                posFireSub.Set(-0.2f, 0, 0);
                FireMiniShip1(posFire+posFireSub);

                posFireSub.Set(0.2f, 0, 0);
                FireMiniShip1(posFire + posFireSub);


                break;
            case State_Miniship.STATE5:

                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip1(posFire);

                yield return waitFire;

                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip1(posFire + posFireSub);

                yield return waitFire;

                posFireSub.Set(-0.2f, 0f, 0);
                FireMiniShip1(posFire + posFireSub);

                posFireSub.Set(0.2f, 0f, 0);
                FireMiniShip1(posFire + posFireSub);

                break;
        }

    }

    /// <summary>
    /// Spawns a pooled BullPlayer with zero rotation, so the bullet travels straight. It uses the
    /// current damage and speedFire.
    /// </summary>
    void FireMiniShip1(Vector3 posFire)
    {
        BulletController bull = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
                    Quaternion.Euler(new Vector3(0, 0, 0)), null);
        bull.setBullMini(0, 8, damage, speedFire, null, 0, 0);
    }

    /// <summary>
    /// Fires a fan of bullets angled by rotation in degrees about z. The count per tier is 2, 3, 4,
    /// 5 and 6, and the widest angle rises from 5° to 7°.
    /// </summary>
    private void FireMiniShip2()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_1_2);
        switch (stateMini)
        {


            case State_Miniship.STATE1:

                posFire = mTrans.position;
                posFire.y += 0.2f;
                

                posFireSub.Set(-0.12f , 0, 0);
                FireMiniShip2(posFire + posFireSub, -5f);

                posFireSub.Set(0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 5);

                break;
            case State_Miniship.STATE2:

                posFire = mTrans.position;
                posFire.y += 0.2f;
                FireMiniShip2(posFire , 0);

                posFireSub.Set(-0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -6f);

                posFireSub.Set(0.12f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 6);

                break;
            case State_Miniship.STATE3:

                posFire = mTrans.position;
                posFire.y += 0.2f;

                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0);

                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0);

                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -6);

                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 6);

                break;
            case State_Miniship.STATE4:

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip2(posFire, 0);

                posFireSub.Set(-0.1f , 0f, 0);
                FireMiniShip2(posFire + posFireSub, -3);

                posFireSub.Set(0.1f, 0f, 0);
                FireMiniShip2(posFire + posFireSub, 3);

                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -6);

                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 6);

                break;
            case State_Miniship.STATE5: // 6 vien

                posFire = mTrans.position;
                posFire.y += 0.2f;

                posFireSub.Set(-0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0);

                posFireSub.Set(0.1f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 0);

                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -3.5f);

                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 3.5f);

                // The outer pair of the top tier starts from the ship's position without the 0.2
                // upward offset, so it sits slightly below the inner shots.
                posFire = mTrans.position;
                posFireSub.Set(-0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, -7);

                posFireSub.Set(0.15f, 0, 0);
                FireMiniShip2(posFire + posFireSub, 7);

                break;
        }
    }

    /// <summary>
    /// Same spawn as FireMiniShip1 apart from the z rotation and a first argument of 1 instead of
    /// 0.
    /// </summary>
    void FireMiniShip2(Vector3 posFire, float rot)
    {
        BulletController bull = PoolUtils.Spawn<BulletController>("BullPlayer", posFire,
                                      Quaternion.Euler(new Vector3(0, 0, rot)), null);
        bull.setBullMini(1, 8, damage, speedFire, null, 0, 0);
    }

   

    /// <summary>
    /// Rockets leave one at a time, 0.1 s apart, with 1 to 5 rockets per tier. Each rocket re-reads
    /// the ship's position and re-picks a target with a fresh circle cast. STATE1 waits before its
    /// only rocket.
    /// </summary>
    IEnumerator FireMiniShip3()
    {
        switch (stateMini)
        {
            case State_Miniship.STATE1:
                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                // When nothing is within the cast, the target passed to the rocket is null.
                FireMiniShip3(posFire, 0, getDirCenter());
                break;
            case State_Miniship.STATE2:
                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 0, getDirCenter());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, -15, getDirLeft());
                break;
            case State_Miniship.STATE3:
                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 0, getDirCenter());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

               FireMiniShip3(posFire, -15, getDirLeft());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 15, getDirRight());
                break;
            case State_Miniship.STATE4:

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 0, getDirCenter());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, -10, getDirLeft());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 10, getDirRight());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 0, getDirCenter());
                break;
            case State_Miniship.STATE5:

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 0, getDirCenter());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, -10, getDirLeft());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 10, getDirRight());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, -5, getDirLeft());

                yield return waitFire;

                posFire = mTrans.position;
                posFire.y += 0.2f;

                FireMiniShip3(posFire, 5, getDirRight());
                break;
            default:
                break;
        }
    }

    void FireMiniShip3(Vector3 posFire, float rot, Transform dir)
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_3);
        BulletController bull = PoolUtils.Spawn<BulletController>("RocketMiniShip", posFire,
                                      Quaternion.Euler(new Vector3(0, 0, rot)), null);
        // The sound plays once per rocket. The fourth value grows with level, for example 0.65 +
        // 6/60 = 0.75 at level 6, while 60 and 15 are fixed.
        bull.setBulletRocketMini(damage, speedFire, dir, 0.65f + (float)levelPower/60, 60, 15);
    }

    /// <summary>
    /// Casts a circle of radius 7.2 along the ship's up direction for 12.8 units, starting one unit
    /// to the right. It returns the first collider hit on maskCheck, or null. The centre and left
    /// versions differ only in their start point.
    /// </summary>
    private Transform getDirRight()
    {
        RaycastHit2D hitRight = Physics2D.CircleCast(mTrans.position + Vector3.right, 7.2f, mTrans.up, 12.8f, maskCheck);

        if (hitRight.collider != null)
        {
            return hitRight.collider.transform;
        }

        return null;
    }

    private Transform getDirCenter()
    {
        RaycastHit2D hitCenter = Physics2D.CircleCast(mTrans.position, 7.2f, mTrans.up, 12.8f, maskCheck);

        if (hitCenter.collider != null)
        {
            return hitCenter.collider.transform;
        }

        return null;
    }

    private Transform getDirLeft()
    {
        RaycastHit2D hitLeft = Physics2D.CircleCast(mTrans.position + Vector3.left, 7.2f, mTrans.up, 12.8f, maskCheck);

        if (hitLeft.collider != null)
        {
            return hitLeft.collider.transform;
        }

        return null;
    }

    IEnumerator FireMiniShip4()
    {
        // The next laser waits the full delay, longer than this one's 3.5 s, so lasers never overlap.
        shootDelay = 5f - (float)levelPower / 10;
        // Timeline: the beam appears 1 s after Fire and stays for waitFire (2.5 s), so it ends 3.5
        // s after the shot.
        yield return new WaitForSeconds(1);
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_4);
        laserObj.SetActive(true);
        // Damage ticking starts in the same frame the beam becomes visible.
        StartCoroutine(DmgFireMiniShip4());
        yield return waitFire;
        laserObj.SetActive(false);


    }

    /// <summary>
    /// Deals one tick immediately, then schedules another every 0.2 s while the laser object is
    /// still active. A 2.5 s beam therefore gives roughly 13 ticks, so about 338 total damage at
    /// level 10.
    /// </summary>
    IEnumerator DmgFireMiniShip4()
    {
        FireLazeMini4();
        yield return waitLaseFire;
        if(laserObj.activeInHierarchy)
        {
            StartCoroutine(DmgFireMiniShip4());
        }
    }

    /// <summary>
    /// Three parallel rays of 12.8 units cover the beam: the centre one starts 0.5 units up, and
    /// the edge ones start 1 unit up at ±widthLaser/2. Only the first ray that hits, checked in the
    /// order centre, left, right, deals damage, so each tick damages one collider. If that collider
    /// has both an Enemy and a Stone, both are damaged.
    /// </summary>
    void FireLazeMini4()
    {
        RaycastHit2D centreHit = Physics2D.Raycast(mTrans.position + Vector3.up / 2, mTrans.up, 12.8f, maskCheck);
        RaycastHit2D leftHit = Physics2D.Raycast(mTrans.position + new Vector3(-widthLaser/2, 1, 0), mTrans.up, 12.8f, maskCheck);
        RaycastHit2D rightHit = Physics2D.Raycast(mTrans.position + new Vector3(widthLaser/2, 1, 0), mTrans.up, 12.8f, maskCheck);




        if (centreHit.collider != null)
        {
            Enemy target = centreHit.collider.gameObject.GetComponent<Enemy>();
            Stone stone = centreHit.collider.gameObject.GetComponent<Stone>();

            if (target != null)
            {
                target.TakeDamageByLazer(damage, 0f);
            }
            if (stone != null)
            {
                stone.TakeDamageByLaser(damage);
            }

            return;

        }

       else if (leftHit.collider != null)
        {
            Enemy target = leftHit.collider.gameObject.GetComponent<Enemy>();
            Stone stone = leftHit.collider.gameObject.GetComponent<Stone>();

            if (target != null)
            {
                target.TakeDamageByLazer(damage, 0f);
            }
            if (stone != null)
            {
                stone.TakeDamageByLaser(damage);
            }

            return;

        }

        else if (rightHit.collider != null)
        {
            Enemy target = rightHit.collider.gameObject.GetComponent<Enemy>();
            Stone stone = rightHit.collider.gameObject.GetComponent<Stone>();

            if (target != null)
            {
                target.TakeDamageByLazer(damage, 0f);
            }
            if (stone != null)
            {
                stone.TakeDamageByLaser(damage);
            }

            return;

        }


    }

    public void SetLevelLaze(bool sp = false)
    {
    }


    /// <summary>
    /// From level 6 the cast starts one unit left, and below that from the centre. A hit shows the
    /// lightning, deals damage once and lets Update end the strike early if the target dies. After
    /// waitFire (0.3 s) the strike is cleared either way.
    /// </summary>
    IEnumerator FireMiniShip5_Left()
    {
        if(levelPower >= 6)
        {
            thunderHitLeft = Physics2D.CircleCast(mTrans.position + Vector3.left, 7.2f, mTrans.up, 12.8f, maskCheck);
        } else
        {
            thunderHitLeft = Physics2D.CircleCast(mTrans.position, 7.2f, mTrans.up, 12.8f, maskCheck);
        }  
        if (thunderHitLeft.collider != null)
        {
            thunderTargetLeft = thunderHitLeft.collider.gameObject;
         

            // The line renderer gets two points here; StopThunder sets the count back to 0.
            lrThunderLeft.positionCount = 2;

            thunderObjLeft.SetActive(true);
            if(thunderTargetLeft.GetComponent<Enemy>() != null)
            {
                // The cast to int truncates the damage. Every dmgBulletMini5 entry is a whole
                // number, so nothing is lost at present.
                thunderTargetLeft.GetComponent<Enemy>().TakeDame((int)damage);
            } else if(thunderTargetLeft.GetComponent<Stone>() != null)
            {
                thunderTargetLeft.GetComponent<Stone>().TakeDame((int)damage);
            }


            isFireThunderLeft = true;
            SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_5);



        } else
        {
            // Clearing the target on a miss stops Update from reacting to a target left over from
            // an earlier strike.
            thunderTargetLeft = null;
        }


        yield return waitFire;

        // StopThunder hides both sides. When both strikes start in the same frame with the same
        // wait, they end together.
        StopThunder();


    }

    /// <summary>
    /// Mirror of the left strike, but always cast from one unit to the right. Fire starts it only
    /// at level 6 and above.
    /// </summary>
    IEnumerator FireMiniShip5_Right()
    {

        thunderHitRight = Physics2D.CircleCast(mTrans.position + Vector3.right, 7.2f, mTrans.up, 12.8f, maskCheck);



        if (thunderHitRight.collider != null)
        {
            thunderTargetRight = thunderHitRight.collider.gameObject;


            lrThunderRight.positionCount = 2;

            thunderObjRight.SetActive(true);
            if (thunderTargetRight.GetComponent<Enemy>() != null)
            {
                thunderTargetRight.GetComponent<Enemy>().TakeDame((int)damage);
            }
            else if (thunderTargetRight.GetComponent<Stone>() != null)
            {
                thunderTargetRight.GetComponent<Stone>().TakeDame((int)damage);
            }


            isFireThunderRight = true;

            SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_MINI_5);

        }
        else
        {
            thunderTargetRight = null;
        }

        yield return waitFire;

        StopThunder();
    }

    /// <summary>
    /// Each side is touched only while its object is active, so a second call after both are hidden
    /// does nothing.
    /// </summary>
    private void StopThunder()
    {
        if (thunderObjLeft.activeInHierarchy)
        {
            lrThunderLeft.positionCount = 0;
            thunderObjLeft.SetActive(false);
            isFireThunderLeft = false;
        }
        if (thunderObjRight.activeInHierarchy)
        {
            lrThunderRight.positionCount = 0;
            thunderObjRight.SetActive(false);
            isFireThunderRight = false;
        }
    }
}
