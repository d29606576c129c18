/// <summary>
/// NONE comes first, so it is the enum's default value of zero.
/// </summary>
public enum ExpertItem_Effect_MultiplierId
{
	NONE,
	Power,
	Wave,
	ShipDPS
}
