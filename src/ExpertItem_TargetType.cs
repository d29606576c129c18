/// <summary>
/// Enemy comes first, so it is the default value of zero.
/// </summary>
public enum ExpertItem_TargetType
{
	Enemy,
	MiniBoss,
	Boss,
	Self
}
