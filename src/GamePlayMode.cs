/// <summary>
/// Seven play modes; Endless comes first, so it is the default value of zero.
/// </summary>
public enum GamePlayMode
{
    Endless,
    PVP,
    Event,
    Campaign,
    Tournament,
    BossCampaign,
    BossWorld
}
