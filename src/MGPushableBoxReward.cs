/*
 * Checks a set of matched boxes, grouped by sprite, against this reward's per-sprite requirements.
 * When every requirement is met, Check also stores a position in pos: x is zero and y is the mean
 * height of all matched boxes. A box counts toward that mean even when its sprite is not among the
 * requirements. rewardCount is a two-element inclusive range and tier is a plain value, and
 * neither is read here.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MGPushableBoxReward
{
    [Tooltip("Required number of matching sprites.")]
    public MGSpriteCombination[] requirements;

    [Tooltip("Type of reward.")]
    public Sprite rewardSprite;

    [Tooltip("Reward item quantity, inclusive random.")]
    public int[] rewardCount = new int[] {1, 1};

    [Tooltip("Tier of reward, for playing proper effects.")]
    public int tier;

    [Tooltip("Actual reward to be added to player's inventory. The count will be multiplied with number of sprites.\nFor example, if there are 7 sprites of Gold, but this count is 100, player will get 700 Golds.")]
    [HideInInspector]
    public Vector3 pos;

    public bool Check(Dictionary<Sprite, List<MGPushableBox>> matches)
    {
        bool passed = true;
        // Every requirement must hold, and the first failure ends the loop. For example, a
        // requirement of 3 of one sprite fails when the matches hold only 2 boxes of it, or no
        // entry for it at all.
        foreach (MGSpriteCombination sc in requirements)
        {
            if (!matches.ContainsKey(sc.sprite) || matches[sc.sprite].Count < sc.count)
            {
                passed = false;
                break;
            }
        }

        if (passed)
        {
            float yTotal = 0f;
            int yCount = 0;

            // This averages over every box in matches, not only the required sprites. For example,
            // boxes at y 1, 2 and 6 give pos (0, 3, 0).
            foreach (KeyValuePair<Sprite, List<MGPushableBox>> pair in matches)
            {
                foreach (var box in pair.Value)
                {
                    yTotal += box.transform.position.y;
                    yCount++;
                }
            }
            yTotal /= yCount;
            pos = new Vector3(0f, yTotal);
        }

        return passed;
    }
}

[System.Serializable]
public class MGSpriteCombination
{
    public Sprite sprite;
    public int count;
}
