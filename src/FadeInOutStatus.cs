/*
 * Seven fade modes, including four AfterCollision variants alongside plain In, Out and InOut.
 */
#region Enums
public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
#endregion
