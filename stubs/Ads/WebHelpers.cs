// Stand-in for the web ads and share helper (not rebuilt): shows nothing, shares nothing, grants nothing.
public class WebHelpers
{
    public static readonly WebHelpers Instance = new WebHelpers();

    public void ViewInterstitial()
    {
    }

    public void ShowReviveAds()
    {
    }

    public void Share()
    {
    }
}
