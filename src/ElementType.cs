/// <summary>
/// Elements of bullets, shields and hazards.
/// </summary>
public enum ElementType
{
    None,
    Fire,
    Ice,
    Electro,
    Acid,
    Ethereal
}
