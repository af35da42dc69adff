/*
 * Checks the MainGame scene's HUD, pause, death and continue flow, and leaderboard through
 * MainGameUI and Manager fields, setting values directly and ticking so the UI catches up. Ad
 * behaviour is read back from the console log.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainGameTests : GameTest
{
    [Fact]
    public void HudShowsScoreMultiplierAndLifeBars()
    {
        Game();
        Manager m = Find<Manager>();
        m.score = 7;
        m.scoreMulti = 3;
        m.playerLife = 40;
        Tick();
        // Score and multiplier share one text as "score xmulti"; the end screen prefixes "Score:
        // ".
        Assert.Equal("7 x3", Named("LiveScore").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("Score: 7", Named("EndScore").GetComponent<TMPro.TMP_Text>().text);
        // Life 40 gives a fill of 0.4, so both bars show life out of 100.
        Assert.Equal(0.4, Named("LifeBar1").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(0.4, Named("LifeBar2").GetComponent<Image>().fillAmount, 2);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void PauseStopsTimeAndMusicShowsAnInterstitialOnlyWithoutNoAdsAndResumes(int noAds, bool interstitial)
    {
        Game();
        // Set after the scene loads, so the pause reads it when called: 0 shows the interstitial,
        // 1 does not.
        PlayerPrefs.SetInt("NoAds", noAds);
        MainGameUI ui = Find<MainGameUI>();
        ui.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.pauseScreen.activeSelf);
        Assert.False(ui.liveGameUI.activeSelf);
        Assert.False(Playing("TrackPlayer"));
        Assert.Equal(interstitial, Log.Contains("Interstitial ad shown"));
        // A second call toggles back, but music does not restart until UnpauseMusic.
        ui.PauseGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.pauseScreen.activeSelf);
        ui.UnpauseMusic();
        Assert.True(Playing("TrackPlayer"));
        // A track that can't play (no clip) must not hang the frame.
        ui.PauseGame();
        Named("TrackPlayer").GetComponent<AudioSource>().clip = null;
        // Run on a task with a two-second limit, so a hang fails the test instead of blocking the
        // run.
        Assert.True(Task.Run(ui.UnpauseMusic).Wait(2000));
    }

    [Fact]
    public void LifeDrainsToDeathAndTheRewardedVideoRevealsContinueOncePerScene()
    {
        Game();
        Manager m = Find<Manager>();
        MainGameUI ui = Find<MainGameUI>();
        m.playerLife = 1;
        // With life 1, forty frames are enough for the drain to reach death.
        Tick(40);
        Assert.True(m.dead);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.deathScreen.activeSelf);
        Assert.False(Playing("TrackPlayer"));
        Assert.False(ui.continueButton.activeSelf);
        ui.WatchVideo();
        // The reward shows the continue button only after a frame.
        Tick();
        Assert.True(ui.continueButton.activeSelf);
        Assert.False(ui.videoButton.activeSelf);
        ui.Continue();
        Assert.Equal(100, m.playerLife);
        Assert.False(m.dead);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.deathScreen.activeSelf);

        // A second death in the same scene: the video no longer reveals continue.
        m.playerLife = 0;
        Tick();
        ui.WatchVideo();
        Tick();
        Assert.False(ui.continueButton.activeSelf);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void AdsCheckGrantsContinueWithoutVideoOnlyWithNoAds(int noAds, bool granted)
    {
        Game();
        PlayerPrefs.SetInt("NoAds", noAds);
        MainGameUI ui = Find<MainGameUI>();
        Find<Manager>().playerLife = 0;
        Tick();
        ui.AdsCheck();
        Tick();
        Assert.Equal(granted, ui.continueButton.activeSelf);
        Assert.Equal(!granted, ui.videoButton.activeSelf);
        // Neither path plays a rewarded ad; with NoAds 0 it only leaves the video button up.
        Assert.DoesNotContain("Rewarded ad shown", Log);
    }

    [Fact]
    public void ResetFromPauseReloadsTheGameAndBackToMainLoadsTheMenu()
    {
        Game();
        Find<Manager>().score = 5;
        Find<MainGameUI>().PauseGame();
        Find<MainGameUI>().ResetFromPause();
        Tick();
        Assert.Equal(0, Find<Manager>().score);
        Assert.Equal(1f, Time.timeScale);
        Find<MainGameUI>().BackToMain();
        Tick();
        Assert.NotNull(Find<BasicUI>());
        Assert.Null(Find<Manager>());
    }

    [Fact]
    public void SubmitHSSendsTheNameAndScoreToTheLeaderboard()
    {
        Game();
        Find<Manager>().score = 12;
        MainGameUI ui = Find<MainGameUI>();
        ui.input.text = "Ana";
        ui.SubmitHS();
        // One entry, the typed name paired with the Manager's score.
        Assert.Equal(("Ana", 12), Assert.Single(ui.c_lb.entries));
    }

    [Fact]
    public void PlayclickSoundPlaysClick()
    {
        Game();
        Find<MainGameUI>().PlayclickSound();
        Assert.True(Plays("Click"));
        Assert.False(Plays("Hit"));
    }
}
