// Stand-in for the GameDistribution ads service (not rebuilt): this is not a web build, so GDBuild is false; ads show nothing and grant nothing.
using System;

public class GameDistribution
{
    public static readonly bool GDBuild = false;

    public static readonly GameDistribution Instance = new GameDistribution();

    public static event Action OnPauseGame;
    public static event Action OnResumeGame;

    public void ShowAd()
    {
    }

    public void CheckAutoPlay()
    {
    }
}
