/*
 * Exercises the Menu scene's buttons, background presets, the NoAds toggle and StoreManager's
 * product handling. Presets are read back from PlayerPrefs and the BG sprite, and purchases from
 * the console log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuButtonsTurnThePanelOnAndOffAndLoadTheGame()
    {
        Load("Menu");
        BasicUI ui = Find<BasicUI>();
        GameObject panel = Named("Panel");
        ui.TurnOnGO(panel);
        Assert.True(panel.activeInHierarchy);
        ui.TurnOffGO(panel);
        Assert.False(panel.activeInHierarchy);
        ui.LoadScene("MainGame");
        Tick();
        Assert.NotNull(Find<MainGameUI>());
        Assert.Null(Find<BasicUI>());
    }

    [Fact]
    public void PresetsCycleThroughSixBackgroundsAndEverySceneAppliesTheSavedOneWithMusic()
    {
        Load("Menu");
        // Seven presses wrap the preset: 1 to 5, then 0, then 1 again, matching i % 6 and sprites
        // bg1 to bg5, bg0, bg1.
        for (int i = 1; i <= 7; i++)
        {
            Find<ImageManager>().CiclePreset();
            Assert.Equal(i % 6, PlayerPrefs.GetInt("ColorPreset"));
            Assert.Equal("bg" + i % 6, Named("BG").GetComponent<Image>().sprite.name);
        }
        Load("MainGame");
        // The saved preset 1 carries into MainGame.
        Assert.Equal("bg1", Named("BG").GetComponent<Image>().sprite.name);
        Assert.True(Playing("TrackPlayer"));
        Load("Menu");
        // Returning to the menu leaves only one active ImageManager.
        Assert.Single(Host.Objects, o => o.activeInHierarchy && o.GetComponent<ImageManager>() != null);
        Assert.Equal("bg1", Named("BG").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void NoAdsToggleFlipsThePrefAndAds()
    {
        Load("Menu");
        TempBuyTest buy = Find<TempBuyTest>();
        // One frame is needed before ads reflects the pref.
        Tick();
        Assert.True(buy.ads);
        buy.NoAdsToggle();
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.False(buy.ads);
        buy.NoAdsToggle();
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        Assert.True(buy.ads);
    }

    [Fact]
    public void FulfillLogsTheDisableAdsIdOtherIdsAsUnrecognizedAndIgnoresNull()
    {
        Load("Menu");
        StoreManager store = Find<StoreManager>();
        store.Fulfill(new Product { definition = new ProductDefinition { id = "WA.RS2.DisableAds" } });
        store.Fulfill(new Product { definition = new ProductDefinition { id = "coins" } });
        store.Fulfill(null);
        // The null product adds nothing, so the log ends with the two lines from the first calls;
        // carriage returns are stripped so the check is line-ending neutral.
        Assert.EndsWith("You Got Money!\nUnrecognized productId \"coins\"\n", Log.Replace("\r", ""));
    }
}
