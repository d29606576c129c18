/// <summary>
/// The player's saved record: campaign score and level, the furthest level reached, coins and the
/// sound and music switches.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int score;
    public int level;
    public int backupLevel;
    public int coin;
    public bool sound = true;
    public bool music = true;
}
