/// <summary>
/// Debuff kinds; NONE comes first, so a default value means none.
/// </summary>
public enum PlayerDebuff
{
	NONE,
	Disoriented,
	Jammed,
	Corroded,
	Disrupted
}
