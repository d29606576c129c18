/// <summary>
/// The two sides are numbered from 1, so the default zero matches neither member.
/// </summary>
public enum PosMiniShip{
	LEFT = 1,
	RIGHT
}
