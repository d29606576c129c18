/// <summary>
/// Five states numbered 1 to 5; the default zero matches none of them.
/// </summary>
public enum State_Miniship {

	STATE1 = 1,

	STATE2 = 2,

	STATE3 = 3,

	STATE4 = 4,

	STATE5 = 5

}
