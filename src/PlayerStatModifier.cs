using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player stat built from named modifiers, kept under their ids. total is their
/// sum, used as a chance from 0 to 1 by Check, which then waits cooldown seconds before it can
/// succeed again.
/// </summary>
public class PlayerStatModifier
{
    public float cooldown;
    private float readyTime;
    private Dictionary<string, float> mods = new Dictionary<string, float>();

    public float total
    {
        get
        {
            float sum = 0;
            foreach (float value in mods.Values)
            {
                sum += value;
            }
            return sum;
        }
    }

    public float curCooldown
    {
        get { return Mathf.Max(0f, readyTime - Time.time); }
    }

    public void AddMod(string id, float value)
    {
        mods[id] = value;
    }

    public void RemoveMod(string id)
    {
        mods.Remove(id);
    }

    public bool Check()
    {
        if (curCooldown > 0 || Random.value >= total)
        {
            return false;
        }
        readyTime = Time.time + cooldown;
        return true;
    }
}
