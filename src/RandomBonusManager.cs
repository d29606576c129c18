using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks which ship a bonus drop turns into. Each ship's chance weighs 1 plus its saved upgrade
/// level, so upgraded ships drop more often; only unlocked ships other than the current one drop.
/// </summary>
public class RandomBonusManager
{
    public static float[] shipChance = new float[10];

    private List<int> unlockedShips;

    public RandomBonusManager(List<int> unlockedShips)
    {
        this.unlockedShips = unlockedShips;
    }

    public static void CalculateShipChance()
    {
        for (int i = 0; i < shipChance.Length; i++)
        {
            shipChance[i] = 1 + PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(i + 1), 0);
        }
    }

    public ShipType GetRandomShip(int currentShip)
    {
        // currentShip is 1-based; NoThing comes back only when no other ship is unlocked.
        float total = 0;
        for (int i = 0; i < unlockedShips.Count && i < shipChance.Length; i++)
        {
            if (unlockedShips[i] > 0 && i + 1 != currentShip)
            {
                total += shipChance[i];
            }
        }
        float roll = Random.Range(0f, total);
        ShipType ship = ShipType.NoThing;
        for (int i = 0; i < unlockedShips.Count && i < shipChance.Length; i++)
        {
            if (unlockedShips[i] > 0 && i + 1 != currentShip)
            {
                ship = (ShipType)(i + 1);
                roll -= shipChance[i];
                if (roll < 0)
                {
                    break;
                }
            }
        }
        return ship;
    }
}
