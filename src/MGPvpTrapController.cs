/*
 * Holds public fields for PvP trap and delayed-skill state, with no behaviour of its own.
 */
using UnityEngine;

public class MGPvpTrapController : MonoBehaviour
{
    public int playerIndex;
    public bool ship1SkillDelayed;
    public bool isDelayingSkill;
    public double skillTargetTime;
    public float skillDelay;
    public double delayStart;
    public bool pvpGameStarted;
    public bool isActive;
}
