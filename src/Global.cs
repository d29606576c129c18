/// <summary>
/// The current player's record, loaded from the save on first use.
/// </summary>
public static class Global
{
    public static PlayerData player = Data.Instance.LoadData();
}
