/*
 * Drives a falling bonus pickup and decides which bonus a kill should drop. GetRandomType and
 * GetRandomTypeForStone read the saved ship unlocks and power limits, gate drops on a real-time
 * cooldown, and return a zero-based ship index, -1, or 20. SetType turns that code into a sprite
 * index and keeps the pickup inside the play area. Each frame the pickup falls at speed and goes
 * back to the pool below y = -10. On touching the player it levels up or switches the bullet, or
 * grants super power, then plays feedback and despawns.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class BonusController : MonoBehaviour
{
    /// <summary>
    /// Indexes 0 to 9 are ship bonuses and also index into sprites; 10 and 11 are the bullet and
    /// super items.
    /// </summary>
    public const int SHIP_1_INDEX = 0;

    public const int SHIP_2_INDEX = 1;

    public const int SHIP_3_INDEX = 2;

    public const int SHIP_4_INDEX = 3;

    public const int SHIP_5_INDEX = 4;
    
    public const int SHIP_6_INDEX = 5;
    
    public const int SHIP_7_INDEX = 6;
    
    public const int SHIP_8_INDEX = 7;
    
    public const int SHIP_9_INDEX = 8;

    public const int SHIP_10_INDEX = 9;

    public const int BULLET_ITEM_INDEX = 10;

    public const int SUPER_ITEM_INDEX = 11;

    /// <summary>
    /// Index into sprites, compared with the player's typeBull when the pickup is taken.
    /// </summary>
    public int type;

    public Sprite[] sprites;

    private SpriteRenderer render;

    public float speed;

    private bool super;

    public float minDropDuration = 4f;

    private int totalShip;

    private Transform mTransform;

    private PlayerController mPlayerController;

    private Player mPlayer;

    public GameManager mManager = GameManager.Instance;

    private Vector3 posLeftBorder;

    private Vector3 posRightBorder;

    protected void Awake()
    {
        mTransform = transform;
        mPlayerController = FindObjectOfType<PlayerController>();
        mPlayer = FindObjectOfType<Player>();
    }

    public static List<int> GetUnlockedShips()
    {
        var unlockedShips = new List<int>();
        // The first three ships count as always unlocked, so entry k (zero-based) stands for ship
        // k + 1.
        unlockedShips.Add(1);
        unlockedShips.Add(1);
        unlockedShips.Add(1);
        // Ships 4 through 10 read their saved flag, 0 when never saved, which gives ten entries in
        // all.
        for (var i = 4; i <= BULLET_ITEM_INDEX; i++)
        {
            var shipPref = ItemManager.GetSpaceShipPrefs(i);
            unlockedShips.Add(PlayerPrefs.GetInt(shipPref, 0));
        }

        return unlockedShips;
    }

    public void CheckRentGun(int _index)
    {
    }

    /// <summary>
    /// typeBullet is the player's zero-based ship, and levelBullet is its bullet level.
    /// </summary>
    public static int GetRandomType(int typeBullet, int levelBullet, float duration)
    {
        var isCanSpawDrop = true;
        var limitPower = PlayerPrefs.GetInt($"LimitPower{(typeBullet + 1)}", 0);
        // A ship may drop freely only at level 9 plus its saved limit: for typeBullet 0 with
        // LimitPower1 = 2 the threshold is 11, so level 10 keeps isCanSpawDrop false.
        var bullLimitPowerUp = 9 + limitPower;
        if (levelBullet < bullLimitPowerUp) isCanSpawDrop = false;
        var checkId = 20;
        // Scene 0 and special mode never roll a ship and return 20.
        if (GameManager.levelScene == 0 || ItemManager.isSpecialMode)
        {
            checkId = 20;
        }
        else
        {
            // Used only on the low-level branch, where rolls 40 to 99 (60 of 100) try for a ship.
            var nextRandomDrop = Random.Range(0, 100);
            var shipsCanDrop = GetUnlockedShips();
            if (GameManager.Instance.bossCampaign || isCanSpawDrop)
            {
                if (IsDropBonusTimePass(duration))
                {
                    var randomShipsControll = new RandomBonusManager(shipsCanDrop);
                    // The current ship is passed one-based, and the result is shifted back to a
                    // zero-based index for SetType.
                    var randomShip =
                        randomShipsControll.GetRandomShip(typeBullet + 1);
                    return (int)randomShip - 1;
                }

                // -1 is returned when a ship was due but the cooldown since lastSpawShipTime has
                // not yet passed.
                checkId = -1;
            }
            else if (nextRandomDrop > 39)
            {
                if (IsDropBonusTimePass(duration))
                {
                    var randomShipsControll = new RandomBonusManager(shipsCanDrop);
                    var randomShip = randomShipsControll.GetRandomShip(typeBullet + 1);
                    return (int)randomShip - 1;
                }

                checkId = -1;
            }
            else
            {
                checkId = 20;
            }
        }

        return checkId;
    }

    /// <summary>
    /// Makes the same decision as GetRandomType, except that a low-level bullet outside boss
    /// campaigns tries for a ship only when Random.Range(0, 100) is below 39, which is 39 of 100
    /// rolls.
    /// </summary>
    public static int GetRandomTypeForStone(int typeBullet, int levelBullet, float duration)
    {
        var isCanSpawDrop = true;
        var limitPower = PlayerPrefs.GetInt($"LimitPower{(typeBullet + 1)}", 0);
        var bullLimitPowerUp = 9 + limitPower;
        if (levelBullet < bullLimitPowerUp) isCanSpawDrop = false;
        var checkId = 20;
        if (GameManager.levelScene == 0 || ItemManager.isSpecialMode)
        {
            checkId = 20;
        }
        else
        {
            var shipsCanDrop = GetUnlockedShips();
            if (GameManager.Instance.bossCampaign || isCanSpawDrop)
            {
                if (IsDropBonusTimePass(duration))
                {
                    var randomShipsControll = new RandomBonusManager(shipsCanDrop);
                    var randomShip = randomShipsControll.GetRandomShip(typeBullet + 1);
                    checkId = (int)randomShip - 1;
                }
                else
                {
                    checkId = -1;
                }
            }
            else if (Random.Range(0, 100) < 39f)
            {
                if (IsDropBonusTimePass(duration))
                {
                    var randomShipsControll = new RandomBonusManager(shipsCanDrop);
                    var randomShip = randomShipsControll.GetRandomShip(typeBullet + 1);
                    checkId = (int)randomShip - 1;
                }
                else
                {
                    checkId = -1;
                }
            }
            else
            {
                checkId = 20;
            }
        }

        return checkId;
    }

    public static bool IsDropBonusTimePass(float duration)
    {
        // realtimeSinceStartup is not scaled by Time.timeScale, so pausing or slow motion does not
        // stretch the cooldown.
        var currentTime = Time.realtimeSinceStartup;
        var lastSpawnTime = TSingleton<GameContext>.Instance.lastSpawShipTime;
        // With the last spawn at 100 s, now at 103.5 s and duration 4, this is false. It only
        // reads the timestamp and never resets it.
        return currentTime - lastSpawnTime >= duration;
    }

    private void Update()
    {
        // Translate works in local space, so a rotated pickup falls along its own down axis.
        mTransform.Translate(Vector3.down * Time.deltaTime * speed);
        if (mTransform.position.y <= -10f)
        {
            PoolUtils.Despawn(mTransform, 0f);
            return;
        }
    }

    public void SetType(int typeBonus)
    {
        type = typeBonus;
        // Codes 20 and above count back from the end of sprites: with 14 sprites, 20 maps to 12.
        if (typeBonus >= 20) type = sprites.Length - (typeBonus - 18);

        render = this.GetComponent<SpriteRenderer>();
        render.sprite = sprites[type];
        // A pickup spawned at x 3.7 or beyond is pulled in to 3.6, and one at -3.7 or beyond to
        // -3.6, so it stays reachable. This relies on mTransform being set in Awake.
        if (mTransform.position.x >= 3.7f)
        {
            posRightBorder.Set(3.6f, mTransform.position.y, 0f);
            mTransform.position = posRightBorder;
        }
        else if (mTransform.position.x <= -3.7f)
        {
            posLeftBorder.Set(-3.6f, mTransform.position.y, 0f);
            mTransform.position = posLeftBorder;
        }
    }

    public void SuperPower()
    {
        super = true;
        // Rolls 51 to 99 give the super item (49%), and the rest give the bullet item.
        if (Random.Range(0, 100) > 50) type = SUPER_ITEM_INDEX;
        else type = BULLET_ITEM_INDEX;
        render = this.GetComponent<SpriteRenderer>();
        render.sprite = sprites[type];
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // The player's own ship or a bullet item raises the bullet level. Any other ship index
            // switches both the bullet and the player's ship.
            if (mPlayerController.typeBull == type || type == BULLET_ITEM_INDEX)
            {
                mPlayerController.LevelBullUp();
            }
            else if (type != SUPER_ITEM_INDEX)
            {
                mPlayerController.UpdateLevelBull(type);
                mPlayer.ChangePlayer(type);
            }

            // The super item skips both branches above and only triggers the player's super power.
            if (type == SUPER_ITEM_INDEX)
            {
                mPlayer.SuperPower();
            }

            if (PowerController.Instance != null)
            {
                PowerController.Instance.UpdateText();
            }

            SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
            mPlayer.SpawEffectTakeBonus();
            // Despawns only after the feedback, so the pickup is used at most once per trigger.
            PoolUtils.Despawn(mTransform);
        }
    }
}
