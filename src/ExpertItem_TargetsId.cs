/// <summary>
/// Single comes first, so it is the default value of zero.
/// </summary>
public enum ExpertItem_TargetsId
{
	Single,
	Area,
	All
}
