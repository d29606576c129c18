/// <summary>
/// How one element fares against another.
/// </summary>
public enum ElementCounter
{
    None,
    Stronger,
    Weaker
}
