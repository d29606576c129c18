using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// ExpertItem Condition 구조체
/// </summary>
[Serializable]
public class ExpertItem_ConditionInfo
{
    /// <summary>
    /// Values holds one entry per rarity, indexed by the rarity's integer value, so the array must
    /// cover every rarity that can be queried.
    /// </summary>
    public ExpertItem_ConditionId id;
    public ExpertItem_ValueArray values;
}

/// <summary>
/// ExpertItemEffect 구조체
/// </summary>
[Serializable]
public class ExpertItem_EffectInfo
{
    public ExpertItem_EffectId id;
    public ExpertItem_ValueArray values;
}
