/*
 * Builds a bare localization manager and one label bound to a key, then steps the engine twice. It
 * checks that the manager is ready and that the stored language is 0 rather than the -1 default.
 * It also checks the label's English text, a plain lookup, a lookup formatted with a number, and
 * the fallback string for a key with no translation.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void ManagerLoadsEnglishTableAndLabelsShowItsText()
    {
        EngineHost.Reset();
        LocalizationManager manager = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        GameObject label = new GameObject("VictoryTitle");
        Text text = label.AddComponent<Text>();
        label.AddComponent<LocalizedText>().key = "popup_victory";

        EngineHost.Step(2);

        Assert.Empty(EngineHost.Exceptions);
        Assert.True(manager.GetIsReady());
        Assert.Equal(0, MGEncryptedData.GetInt("Language", -1));
        Assert.Equal("VICTORY", text.text);
        Assert.Equal("Do you want to quit the game?", manager.GetLocalizedValue(LocalizationKey.popup_quit_game));
        Assert.Equal("Level 12", manager.GetLocalizedValue(LocalizationKey.title_level_with_value, 12));
        Assert.Equal("Localized text not found", manager.GetLocalizedValue(LocalizationKey.txt_drone8));
        Assert.Empty(EngineHost.Exceptions);
    }
}
