/// <summary>
/// The developers MGDebug keeps a log colour and a log switch for.
/// </summary>
public enum DevId
{
    NONE,
    Melvovex,
    Quarelix,
    Dung,
    Tan,
    Syvaza,
    Thanh
}
