/*
 * Spawns pushable boxes into a fixed set of columns at random intervals and tracks every live box
 * in a static list. Each box height is kept on a pushDistance grid measured from the lowest box.
 * After each push, CheckAlignedBox gathers boxes near the pushed one's height, one per column.
 * When enough are found, their slot sprites are scored against the reward table. If any reward
 * qualifies, the boxes are linked and explode, and after expSeqDuration a bomb hits ordinary
 * enemies and the rewards spawn. isPlayingExpSeq blocks overlapping sequences.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MGPushableBoxManager : MonoBehaviour
{
    public static MGPushableBoxManager instance;
    public static float expSeqDuration = 2f;
    
    /// <summary>
    /// Static, so it is filled by SpawnBox through AddBox and emptied by each box's OnDisable
    /// through RemoveBox, independent of any one manager.
    /// </summary>
    public static List<MGPushableBox> boxes = new List<MGPushableBox>();
    public GameObject prefabBox;
    public float[] boxSpawnTimeGap = new float[] { 4f, 7f };
    public float[] fallSpeed = new float[] { 0.5f, 1.4f };
    public float[] boxHP = new float[] { 1500f, 2100f };
    public float pushCooldown = 0.05f;
    public float pushDamage = 4f;
    public float pushDistance = 0.25f;
    public LineRenderer lrConnector;
    public int minAlignedBoxCount = 4;
    public float maxAlignGap = 0.5f;
    public AudioClip acExplode;
    public AudioClip acCharge;
    public bool isPlayingExpSeq;
    public MGPoolModifier pool;

    Coroutine corSpawnLoop;
    int columns;
    float columnOffsetX;
    float columnWidth;
    public MGPushableBox[] boxesInRow;
    public int boxesPerRow = 4;
    public float columnScale = 0.7f;
    /// <summary>
    /// -1 matches no column, so the first refill never triggers the repeat check.
    /// </summary>
    private int lastBoxIndex = -1;
    /// <summary>
    /// Filled by CheckSlotMachine and paid out by ExpSeq after the explosion delay.
    /// </summary>
    List<MGPushableBoxReward> gotRewards = new List<MGPushableBoxReward>();
    /// <summary>
    /// A shuffled bag of column indexes, drawn from the end and refilled when empty.
    /// </summary>
    private List<int> availBoxIndexes = new List<int>();

    [Header("SLOT MACHINE")]
    [Tooltip("Sprites (types of boxes).")]
    public Sprite[] smSprites;
    [Tooltip("Reward data (combinations of requirements, rewards and their tiers).")]
    public MGPushableBoxReward[] rewards;
    [Tooltip("Reward particle systems for each tier.")]
    public ParticleSystem[] psRewardTiers;
    [Tooltip("Reward audio for each tier.")]
    public AudioClip[] acRewardTiers;
    public GameObject prefabReward;

    void Awake()
    {
        instance = this;
    }

    public static void AddBox(MGPushableBox box)
    {
        boxes.Add(box);
    }

    public static void RemoveBox(MGPushableBox box)
    {
        boxes.Remove(box);
    }

    public List<MGPushableBox> CheckAlignedBox(MGPushableBox target)
    {
        boxes = boxes.OrderBy(p => p.transform.position.y).ToList();

        int index = boxes.IndexOf(target);

        List<MGPushableBox> expBoxes = new List<MGPushableBox>();
        // Indexed by boxIndex, one slot per column. Each index holds at most one box: a higher box
        // with the same index overwrites a lower one.
        MGPushableBox[] alignedByIndex = new MGPushableBox[boxesPerRow];

        for (int i = 0; i < boxes.Count; i++)
        {
            // With maxAlignGap 0.5 and the target at y 1.0, every box from 0.5 to 1.5 counts,
            // including the target itself.
            bool alignedUp = Mathf.Abs(boxes[i].transform.position.y - target.transform.position.y) <= maxAlignGap;

            if (alignedUp)
            {
                alignedByIndex[boxes[i].boxIndex] = boxes[i];
            }
        }

        foreach (MGPushableBox box in alignedByIndex)
        {
            if (box != null)
            {
                expBoxes.Add(box);
            }
        }

        // With the defaults minAlignedBoxCount 4 and boxesPerRow 4, every column must have a box
        // in the band.
        if (expBoxes.Count >= minAlignedBoxCount)
        {
            Explode(expBoxes);
            return expBoxes;
        }
        return null;
    }

    public void Explode(List<MGPushableBox> expBoxes)
    {
        // A line found while another sequence is playing is dropped, not queued.
        if (isPlayingExpSeq)
        {
            return;
        }
        CheckSlotMachine(expBoxes);

        // If no reward matches, nothing explodes and the boxes stay where they are.
        if (gotRewards.Count == 0)
        {
            return;
        }

        isPlayingExpSeq = true;

        lrConnector.enabled = true;
        lrConnector.positionCount = expBoxes.Count;
        // Sorting left to right lets the line renderer run through the columns in order.
        expBoxes = expBoxes.OrderBy(o => o.transform.position.x).ToList();
        for (int i = 0; i < expBoxes.Count; i++)
        {
            expBoxes[i].PlayExpSeq();
            lrConnector.SetPosition(i, expBoxes[i].transform.position);
        }

        // Started on GameManager, so the sequence keeps running even if this object is disabled
        // meanwhile.
        GameManager.Instance.StartCoroutine(ExpSeq());
    }

    IEnumerator ExpSeq()
    {
        yield return new WaitForSeconds(expSeqDuration);
        DropBomb();
        isPlayingExpSeq = false;
        lrConnector.enabled = false;
        foreach (MGPushableBoxReward reward in gotRewards)
        {
            Reward(reward);
        }
    }

    public void DropBomb()
    {
        // Outside the Playing state the bomb does nothing, but the rewards are still spawned
        // afterwards.
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        Debug.Log("Bomb");
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);

        Enemy[] enemies = FindObjectsOfType<Enemy>();

        foreach (Enemy e in enemies)
        {
            // Bosses and enemyOld enemies are spared; every other Enemy takes 999999 damage.
            if (!e.boss && !e.enemyOld)
            {
                e.TakeDame(999999);
            }
        }
    }

    public float GetLowestPos()
    {
        // With no boxes this returns float.MaxValue.
        float lowestPos = float.MaxValue;
        foreach (MGPushableBox box in boxes)
        {
            if (box.transform.position.y < lowestPos)
            {
                lowestPos = box.transform.position.y;
            }
        }
        return lowestPos;
    }

    public void CorrectPos(MGPushableBox box)
    {
        float lowestPos = GetLowestPos();
        // Rounds the height above the lowest box to a multiple of pushDistance. With the lowest
        // box at 1.0, a box at 1.6 and pushDistance 0.25, 0.6/0.25 = 2.4 rounds to 2, giving 1.5.
        float newPos = Mathf.Round((box.transform.position.y - lowestPos) / pushDistance) * pushDistance + lowestPos;
        if (newPos != box.transform.position.y)
        {
            box.transform.position = new Vector3(box.transform.position.x, newPos, box.transform.position.z);
        }
    }

    void OnEnable()
    {
        lrConnector.enabled = false;
        // columns counts the gaps between columns: 4 columns have 3 gaps.
        columns = boxesPerRow - 1;
        // The columns span columnScale of the screen's width, centred.
        columnOffsetX = -GameManager.screenHalfWidth * columnScale;
        // With screenHalfWidth 5 and columnScale 0.7, the offset is -3.5 and the width is 7/3,
        // about 2.33. That puts the columns at -3.5, -1.17, 1.17 and 3.5.
        columnWidth = -2f * columnOffsetX / columns;
        // Rebuilt on every enable, so slots from a previous run are dropped.
        boxesInRow = new MGPushableBox[boxesPerRow];
        StartSpawning();
    }

    public void StartSpawning()
    {
        // Stopping the current loop first keeps a single spawner running.
        if (corSpawnLoop != null)
        {
            StopCoroutine(corSpawnLoop);
        }
        corSpawnLoop = StartCoroutine(SpawnLoop());
    }

    IEnumerator SpawnLoop()
    {
        pool.InitPool();
        yield return 0;
        SpawnBox();
        yield return new WaitForSeconds(boxSpawnTimeGap.GetRandomWithin());
        // Each pass starts the next pass and stores it, so StartSpawning can always stop the
        // current one. InitPool returns at once after the first pass.
        corSpawnLoop = StartCoroutine(SpawnLoop());
    }

    public void SpawnBox()
    {
        if (availBoxIndexes.Count == 0)
        {
            for (int i = 0; i < boxesPerRow; i++)
            {
                availBoxIndexes.Add(i);
            }
            availBoxIndexes.Shuffle();

            // Stops the same column from being drawn twice across a refill. The duplicate is
            // inserted at a random earlier position (0 to Count-2), and the copy at the end is
            // removed.
            if (availBoxIndexes.Last() == lastBoxIndex)
            {
                availBoxIndexes.Insert(Random.Range(0, availBoxIndexes.Count - 1), lastBoxIndex);
                availBoxIndexes.RemoveAt(availBoxIndexes.Count - 1);
            }
        }


        int boxIndex = availBoxIndexes.Last();

        lastBoxIndex = boxIndex;
        availBoxIndexes.RemoveAt(availBoxIndexes.Count - 1);

        // The box drops into its column from this object's height with a random speed, hp and
        // slot sprite.
        MGPushableBox box = PoolUtils.Spawn(prefabBox.transform, new Vector3(columnOffsetX + boxIndex * columnWidth, transform.position.y), Quaternion.identity).GetComponent<MGPushableBox>();
        box.boxIndex = boxIndex;
        box.fallSpeed = fallSpeed.GetRandomWithin();
        // Each box starts at full health with a random maxHp taken from the boxHP range.
        box.hp = box.maxHp = boxHP.GetRandomWithin();
        box.srSlot.sprite = smSprites.GetRandomELement();
        boxesInRow[boxIndex] = box;
        AddBox(box);
    }

    public void CheckSlotMachine(List<MGPushableBox> expBoxes)
    {
        // Cleared first, so gotRewards only reflects this check.
        gotRewards.Clear();
        
        // Groups the boxes by slot sprite. For example, three boxes showing sprite A and one
        // showing B become {A: 3 boxes, B: 1 box}, which each reward's Check then tests.
        Dictionary<Sprite, List<MGPushableBox>> expSprites = new Dictionary<Sprite, List<MGPushableBox>>();

        foreach (MGPushableBox box in expBoxes)
        {
            if (!expSprites.ContainsKey(box.srSlot.sprite))
            {
                expSprites.Add(box.srSlot.sprite, new List<MGPushableBox>());
            }
            expSprites[box.srSlot.sprite].Add(box);
        }

        foreach (MGPushableBoxReward reward in rewards)
        {
            if (reward.Check(expSprites))
            {
                gotRewards.Add(reward);
            }
        }
    }

    public void Reward(MGPushableBoxReward reward)
    {
        // A tier with no matching particle system plays no particles.
        if (psRewardTiers.Length > reward.tier)
        {
            psRewardTiers[reward.tier].Play(true);
        }

        int rewardCount = reward.rewardCount.GetRandomBetween();
        for (int i = 0; i < rewardCount; i++)
        {
            // Each reward spawns at reward.pos with a z rotation from -70 to 69 degrees, since the
            // integer Random.Range excludes its upper bound.
            MGPushableBoxRewardObject rewardObj = PoolUtils.Spawn(prefabReward.transform, reward.pos, Quaternion.Euler(0f, 0f, Random.Range(-70, 70))).GetComponent<MGPushableBoxRewardObject>();
            rewardObj.transform.SetParent(transform);
            rewardObj.sr.sprite = reward.rewardSprite;
            // Pooled objects can keep their old velocity, so it is reset before the impulse. That
            // impulse is between -2 and 2 on x and between 2 and 4 on y.
            rewardObj.rig.velocity = Vector3.zero;
            rewardObj.rig.angularVelocity = 0f;
            rewardObj.rig.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(1f, 2f)) * 2f, ForceMode2D.Impulse);
            rewardObj.rig.AddTorque(Random.Range(-10f, 10f), ForceMode2D.Impulse);
        }
    }
}
