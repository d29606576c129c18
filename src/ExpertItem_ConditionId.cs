/// <summary>
/// Conditions an expert item's effect can wait for.
/// </summary>
public enum ExpertItem_ConditionId
{
    None
}
