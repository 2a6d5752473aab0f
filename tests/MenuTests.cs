/*
 * Tests the loading screen and the menu. It covers the loading bar's timing, the menu panels,
 * sound settings, buying and choosing cars with Winscore points, level selection, links and the
 * quit panel. Most tests start from ToMenu and check shown objects and PlayerPrefs values. One
 * test runs the built program as a separate process and sends it commands on standard input.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Scenes 0 and 1: the loading screen and the menu.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void LoadingBarFillsThenLoadsTheMenuAndAdsManagerIsKept()
    {
        // The AdsManager found before the menu loads must still be the same object afterwards.
        // After scene 0 loads again it must be the only one.
        var ads = Object.FindObjectOfType<AdsManager>();
        // At 5.9 seconds the loading panel shows without its bar. At 11 seconds the fill is near
        // half, and by 16.5 seconds the main menu shows.
        Wait(5.9f);
        Assert.True(Shown("LoadingPanel") && !Shown("LoadingBar"));
        Wait(5.1f);
        Assert.InRange(Find("Fill").GetComponent<Image>().fillAmount, 0.45f, 0.55f);
        Wait(5.5f);
        Assert.True(Shown("MainPanel"));
        Assert.Same(ads, Object.FindObjectOfType<AdsManager>());

        // Reloading scene 0 while time runs at half speed sets timeScale back to 1.
        Time.timeScale = 0.5f;
        SceneManager.LoadScene(0);
        Wait(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(ads, Assert.Single(Object.FindObjectsOfType<AdsManager>()));
    }

    [Fact]
    public void PanelsSwitchAndTheCarPanelClosesWithAnInterstitial()
    {
        ToMenu();
        Ads();
        Click("MainMenubtn", "Play");
        Assert.True(Shown("CarPanel") && !Shown("MainPanel"));
        // Backtruckselect returns to the main panel and shows an AdMob interstitial.
        Click("MainMenubtn", "Backtruckselect");
        Assert.True(Shown("MainPanel") && !Shown("CarPanel"));
        Assert.Equal(new[] { "Ad: AdMob interstitial shown" }, Ads());
        Click("MainMenubtn", "SoundSetting");
        Assert.True(Shown("SoundPanel") && !Shown("MainPanel"));
        // UseCar opens the level panel, and BackLevelselect returns from it to the car panel.
        Click("MainMenubtn", "UseCar");
        Click("MainMenubtn", "BackLevelselect");
        Assert.True(Shown("CarPanel") && !Shown("LevelPanel"));
    }

    [Fact]
    public void SoundIconsSwapAndMusicFollowsMusiconffInMenuAndLevel()
    {
        ToMenu();
        Click("MainMenubtn", "SoundSetting");
        Click("MainMenubtn", "SoundOff");
        Assert.True(Shown("SoundOffIcon") && !Shown("SoundOnIcon"));
        // MusicOff stores Musiconff as 2 and mutes the menu music. The level's music follows that
        // value and unmutes within 0.1 seconds of it becoming 1.
        Click("MainMenubtn", "MusicOff");
        Assert.Equal(2, PlayerPrefs.GetInt("Musiconff"));
        Assert.True(Find("MenuManager").GetComponent<AudioSource>().mute);
        Click("levelselection", 1);
        Wait(2.1f);
        Assert.True(Find("GameManager").GetComponent<AudioSource>().mute);
        PlayerPrefs.SetInt("Musiconff", 1);
        Wait(0.1f);
        Assert.False(Find("GameManager").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void BuyingACarSpendsItsPriceAndShowsItOwned()
    {
        ToMenu();
        // Two rewarded videos pay 2000, which is exactly car 2's price, so buying it leaves 0
        // points.
        Click("MainMenubtn", "Rewarded");
        Click("MainMenubtn", "Rewarded");
        Click("MainMenubtn", "Play");
        Click("MainMenubtn", "Next");
        Click("MainMenubtn", "Next");
        Assert.True(Shown("Car2") && Shown("Price2000") && Shown("BuyCar2"));
        // Buying stores buybtn2 as 1 and swaps the price and buy button for the use button.
        Click("MainMenubtn", "Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("Winscore"));
        Assert.Equal(1, PlayerPrefs.GetInt("buybtn2"));
        Assert.True(!Shown("Price2000") && !Shown("BuyCar2") && Find("UseCar2").activeSelf);
        Assert.Equal("0", Text("Points"));
    }

    [Fact]
    public void TooFewPointsBuyNothingAndTheCarsStopAtTheEnds()
    {
        ToMenu();
        // With 999 points, Buy on car 1 changes nothing and creates no buybtn1 key. Next stops at
        // car 2 and Prev stops at car 0.
        PlayerPrefs.SetInt("Winscore", 999);
        Click("MainMenubtn", "Next");
        Click("MainMenubtn", "Buy");
        Assert.Equal(999, PlayerPrefs.GetInt("Winscore"));
        Assert.False(PlayerPrefs.HasKey("buybtn1"));
        Click("MainMenubtn", "Next");
        Click("MainMenubtn", "Next");
        Assert.True(Find("Car2").activeSelf && !Find("Car1").activeSelf);
        Click("MainMenubtn", "Prev");
        Click("MainMenubtn", "Prev");
        Click("MainMenubtn", "Prev");
        Assert.True(Find("Car0").activeSelf && !Find("Car1").activeSelf);
    }

    [Fact]
    public void UseCarSavesTheCarOnShowAndTheLevelShowsIt()
    {
        ToMenu();
        Click("MainMenubtn", "Next");
        // UseCar stores the shown car's index, which is 1 after one Next. The level then shows
        // only Car1.
        Click("MainMenubtn", "UseCar");
        Assert.Equal(1, PlayerPrefs.GetInt("Usecar"));
        Assert.True(Shown("LevelPanel"));
        Click("levelselection", 1);
        Wait(2.1f);
        Assert.True(Find("Car1").activeSelf && !Find("Car0").activeSelf && !Find("Car2").activeSelf);
    }

    [Fact]
    public void LevelSelectionShowsTheLoadingPanelAndAnAdThenLoadsTheLevel()
    {
        ToMenu();
        // With nothing unlocked yet, only level 1 can be chosen.
        Assert.True(Find("Level1").GetComponent<Button>().interactable);
        Assert.False(Find("Level2").GetComponent<Button>().interactable);
        Ads();
        // The loading panel and an AdMob interstitial show at once. Scene 1 is still loaded at 1.8
        // seconds and scene 2 by 2.1, and levelselectionnumber keeps the chosen level.
        Click("levelselection", 2);
        Assert.True(Shown("LoadingPanel"));
        Assert.Equal(new[] { "Ad: AdMob interstitial shown" }, Ads());
        Wait(1.8f);
        Assert.Equal(1, Application.loadedLevel);
        Wait(0.3f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(2, MenuManager.levelselectionnumber);
    }

    [Fact]
    public void LinksOpenAndTheExitAdShowsOnlyAfterCross()
    {
        ToMenu();
        Click("MainMenubtn", "RateUs");
        Click("MainMenubtn", "MoreGames");
        Click("MainMenubtn", "Privcypolicy");
        // Counts the three links by their printed Open URL lines.
        Assert.Equal(3, printed.ToString().Split("Open URL: https://").Length - 1);
        Ads();
        // The first QuitSetting shows the quit panel with no ad. After Cross, the next one shows a
        // Chartboost interstitial, and a third shows none.
        Click("MainMenubtn", "QuitSetting");
        Assert.True(Shown("QuitPanel"));
        Assert.Empty(Ads());
        Click("MainMenubtn", "Cross");
        Click("MainMenubtn", "QuitSetting");
        Assert.Equal(new[] { "Ad: Chartboost interstitial shown at Home Screen" }, Ads());
        Click("MainMenubtn", "QuitSetting");
        Assert.Empty(Ads());
    }

    [Fact]
    public void TickEndsTheProgram()
    {
        // Sends wait 17 to reach the menu, then the Tick click, then wait 1. The output must end
        // with the Tick echo, so the program quits before the last wait runs.
        var start = new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
        var game = Process.Start(start);
        game.StandardInput.Write("wait 17\nMainMenubtn Tick\nwait 1\n");
        game.StandardInput.Close();
        var output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        Assert.EndsWith("> MainMenubtn Tick", output.TrimEnd());
    }

    [Fact]
    public void RewardedVideosPayOnlyWhenFinished()
    {
        ToLevel(1);
        Click("gamemanagerbtn", "Rewarded");
        Assert.Equal(1000, PlayerPrefs.GetInt("Winscore"));
        // A finished video pays 1000, while skipped and failed results pay nothing.
        Advertisement.viewerResult = ShowResult.Skipped;
        Click("gamemanagerbtn", "Rewarded");
        Advertisement.viewerResult = ShowResult.Failed;
        Click("gamemanagerbtn", "Rewarded");
        Assert.Equal(1000, PlayerPrefs.GetInt("Winscore"));
    }

    [Fact]
    public void MenuStartsAfterTheLastLevelAndClearsHomeAndNextFlags()
    {
        // With Unlocklevels 4 and isnext 1, the menu opens on the level panel with level 3
        // available and clears isnext. With isloading 1, it opens on the loading panel, clears the
        // flag and reaches the main panel within five seconds. A plain reload opens on the main
        // panel.
        PlayerPrefs.SetInt("Unlocklevels", 4);
        PlayerPrefs.SetInt("isnext", 1);
        ToMenu();
        Assert.True(Shown("LevelPanel") && Find("Level3").GetComponent<Button>().interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("isnext"));
        PlayerPrefs.SetInt("isloading", 1);
        SceneManager.LoadScene(1);
        Wait(0.1f);
        Assert.True(Shown("LoadingPanel") && !Shown("MainPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("isloading"));
        Wait(5);
        Assert.True(Shown("MainPanel") && !Shown("LoadingPanel"));
        SceneManager.LoadScene(1);
        Wait(0.1f);
        Assert.True(Shown("MainPanel"));
    }
}
