/*
 * Tests the level scene. Each test enters a level with ToLevel, moves time on with Wait or single
 * frames, and clicks the level's buttons. It then checks shown objects, HUD texts, PlayerPrefs
 * values, and components on the birds, gun and cameras. Birds are reached by child position under
 * Levels, so Bird depends on the hierarchy's order. Level 1 has two birds and is cleared by two
 * shots three seconds apart, which several tests rely on.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Scene 2: the level.
/// </summary>
public class LevelTests : Play
{
    static GameObject Bird(int level, int bird)
    {
        // The child at level - 1 under Levels is that level. Birds are counted from child 4, so
        // bird 1 is child 4 and bird 2 is child 5, and children 0 to 3 are skipped.
        return Find("Levels").transform.GetChild(level - 1).GetChild(3 + bird).gameObject;
    }

    [Fact]
    public void LevelStartsWithItsTimeBulletsBirdsAndCar()
    {
        PlayerPrefs.SetInt("Usecar", 2);
        ToLevel(2);
        // Level 2 starts with 19 seconds and three bullets, shows only its own level and the car
        // chosen by Usecar, and entering it leaves Unlocklevels at 1.
        Assert.Equal("00:19", Text("Timer"));
        Assert.Equal("3", Text("Bullets"));
        Assert.True(Shown("Level2") && !Shown("Level1") && !Shown("Level3"));
        Assert.True(Shown("Car2") && !Shown("Car0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlocklevels"));
    }

    [Fact]
    public void IntroCameraEasesToEachPointLookingAtItsTargetUntilOk()
    {
        ToLevel(1);
        var camera = Find("IntroCamera").transform;
        // After 4.5 seconds the intro camera must be within 0.5 of the first point and face the
        // target within 0.01. About five seconds later it must be at the second point.
        Wait(4.5f);
        Assert.InRange((camera.position - Find("CameraPoint1").transform.position).magnitude, 0, 0.5f);
        Assert.InRange((camera.forward - (Find("CameraTarget").transform.position - camera.position).normalized).magnitude, 0, 0.01f);
        Wait(5);
        Assert.InRange((camera.position - Find("CameraPoint2").transform.position).magnitude, 0, 0.5f);
        // okbtn ends the intro: the intro camera and OK button hide and the crosshair, shoot and
        // zoom buttons show.
        Click("okbtn");
        Assert.True(Shown("Crosshair") && Shown("ShootButton") && Shown("ZoomButton"));
        Assert.False(Shown("IntroCamera") || Shown("OkButton"));
    }

    [Fact]
    public void BirdsFlyToEachWaypointInTurnAndBackToTheFirst()
    {
        ToLevel(1);
        var flight = Bird(1, 1).GetComponent<movment>();
        var seen = new System.Collections.Generic.List<int> { flight.counter };
        // Records each change of the waypoint counter, for up to 300 frames or seven values. The
        // expected 0, 1, 2, 3, 4, 0, 1 means five waypoints and a wrap back to the first.
        for (int frame = 0; frame < 300 && seen.Count < 7; frame++)
        {
            Engine.Frame();
            if (flight.counter != seen[seen.Count - 1])
            {
                seen.Add(flight.counter);
            }
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 0, 1 }, seen);
        Assert.InRange(flight.transform.position.x, 30, 33);
    }

    [Fact]
    public void ShootingSpendsABulletAndDownsTheNearestBirdWhileTheTimerWaits()
    {
        ToLevel(1);
        // One shot takes the clip from 3 to 2 and downs bird 2 rather than bird 1. Bird 2's flight
        // is turned off and gravity takes it.
        Click("gamemanagerbtn", "Shooting");
        Assert.Equal(2, Find("Player").GetComponent<Gun>().Clip);
        Assert.False(Bird(1, 2).GetComponent<movment>().enabled);
        Assert.True(Bird(1, 2).GetComponent<Rigidbody>().useGravity);
        Assert.True(Bird(1, 1).GetComponent<movment>().enabled);
        string time = Text("Timer");
        // The timer text is unchanged after a second while the bird falls, and the bird drops
        // below y 9.
        Wait(1);
        Assert.Equal(time, Text("Timer"));
        Assert.True(Bird(1, 2).transform.position.y < 9);

        // Zoom toggles the player's field of view between 20 and 60.
        Click("gamemanagerbtn", "Zoom");
        Assert.Equal(20, Find("Player").GetComponent<Camera>().fieldOfView);
        Click("gamemanagerbtn", "Zoom");
        Assert.Equal(60, Find("Player").GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void NothingIsSpentOrHitWithAnEmptyClip()
    {
        ToLevel(1);
        // With the clip at 0, Shoot spends nothing, leaves bird 2 flying and leaves
        // GameManager.onceagin true.
        Find("Player").GetComponent<Gun>().Clip = 0;
        Find("Player").GetComponent<GunHanddle>().Shoot();
        Assert.Equal(0, Find("Player").GetComponent<Gun>().Clip);
        Assert.True(Bird(1, 2).GetComponent<movment>().enabled);
        Assert.True(GameManager.onceagin);
    }

    [Fact]
    public void BirdsDownedInTheWaterAndOnTheGroundDieAndGo()
    {
        ToLevel(1);
        var bird = Bird(1, 2);
        Click("gamemanagerbtn", "Shooting");
        Wait(1.5f);
        // At 1.5 seconds the level 1 bird is frozen, plays groundedDeath and has spawned a water
        // splash. By 2.6 seconds it is destroyed, which Unity's == null test detects.
        Assert.Equal(RigidbodyConstraints.FreezeAll, bird.GetComponent<Rigidbody>().constraints);
        Assert.True(bird.GetComponent<Animation>().IsPlaying("groundedDeath"));
        Assert.True(Shown("WaterSplash(Clone)"));
        Wait(1.1f);
        Assert.True(bird == null);
        Assert.True(GameManager.onceagin);

        Click("gamemanagerbtn", "Home");
        // Level 2 loads within 2.1 seconds of selection. Its bird dies the same way but spawns no
        // splash.
        Click("levelselection", 2);
        Wait(2.1f);
        bird = Bird(2, 2);
        Click("gamemanagerbtn", "Shooting");
        Wait(1.5f);
        Assert.True(bird.GetComponent<Animation>().IsPlaying("groundedDeath"));
        Assert.False(Shown("WaterSplash(Clone)"));
        Wait(1.1f);
        Assert.True(bird == null);
        Assert.True(GameManager.onceagin);
    }

    [Fact]
    public void HudShowsTimeBirdsAndBulletsAndTheActionCameraForTheLastBird()
    {
        ToLevel(1);
        // After 61 seconds the timer reads 00:00 with both birds left and no action camera.
        Wait(61);
        Assert.Equal("00:00", Text("Timer"));
        Assert.Equal("2", Text("Birds"));
        Assert.False(Shown("ActionCamera"));
        Restart();
        // Downing one bird leaves one, and with a single bird left the action camera shows.
        Click("gamemanagerbtn", "Shooting");
        Wait(3);
        Assert.Equal("1", Text("Birds"));
        Assert.Equal("2", Text("Bullets"));
        Assert.True(Shown("ActionCamera"));
    }

    static void Restart()
    {
        Click("gamemanagerbtn", "Restart");
        // The short wait lets the restarted level load before the next check.
        Wait(0.1f);
    }

    /// <summary>
    /// Each shot downs one of level 1's two birds, and each three-second wait lets it fall and be
    /// removed.
    /// </summary>
    void ClearLevel1()
    {
        Click("gamemanagerbtn", "Shooting");
        Wait(3);
        Click("gamemanagerbtn", "Shooting");
        Wait(3);
    }

    [Fact]
    public void ClearingTheLevelPaysUnlocksAndShowsTheWinPanelAndAd()
    {
        ToLevel(1);
        ClearLevel1();
        // The win first shows the clear popup, pays 100 into Winscore and unlocks level 2. About
        // four seconds later the win panel shows, time slows to 0.00001, and a Chartboost
        // interstitial is shown.
        Assert.True(Shown("LevelClearPopup") && !Shown("WinPanel"));
        Assert.Equal(100, PlayerPrefs.GetInt("Winscore"));
        Assert.Equal(2, PlayerPrefs.GetInt("Unlocklevels"));
        Ads();
        Wait(4);
        Assert.True(Shown("WinPanel"));
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal(new[] { "Ad: Chartboost interstitial shown at Home Screen" }, Ads());
    }

    [Fact]
    public void ReplayingAnEarlierLevelUnlocksNothingAndTheWinIsHandledOnce()
    {
        // With Unlocklevels already 3, clearing level 1 leaves it at 3. The extra five seconds
        // check that 100 is paid only once.
        PlayerPrefs.SetInt("Unlocklevels", 3);
        ToLevel(1);
        ClearLevel1();
        Wait(5);
        Assert.Equal(3, PlayerPrefs.GetInt("Unlocklevels"));
        Assert.Equal(100, PlayerPrefs.GetInt("Winscore"));
    }

    [Fact]
    public void TimeUpAndOutOfBulletsFailWithTheirOwnPopups()
    {
        ToLevel(2);
        // Level 2's 19 seconds run out by 20.5, showing only the time-up popup. Three seconds
        // later the fail panel and a Chartboost ad show, and by 2.5 seconds after that time is
        // slowed.
        Wait(20.5f);
        Assert.True(Shown("TimeUpPopup") && !Shown("OutOfBulletsPopup") && !Shown("FailPanel"));
        Ads();
        Wait(3);
        Assert.True(Shown("FailPanel"));
        Assert.Equal(new[] { "Ad: Chartboost interstitial shown at Home Screen" }, Ads());
        Wait(2.5f);
        Assert.Equal(0.00001f, Time.timeScale);

        Click("gamemanagerbtn", "Home");
        Click("levelselection", 3);
        Wait(2.1f);
        Ads();
        // On level 3, two shots lead to the out-of-bullets popup instead of the time-up one. Only
        // one ad line prints across the fail panel and the ten seconds after it.
        Click("gamemanagerbtn", "Shooting");
        Wait(3);
        Click("gamemanagerbtn", "Shooting");
        Wait(3);
        Assert.True(Shown("OutOfBulletsPopup") && !Shown("TimeUpPopup"));
        Wait(3);
        Assert.True(Shown("FailPanel"));
        Wait(10);
        Assert.Single(Ads());
    }

    [Fact]
    public void TheLastBulletDowningTheLastBirdWins()
    {
        ToLevel(1);
        Click("gamemanagerbtn", "Shooting");
        Click("gamemanagerbtn", "Shooting");
        Wait(3);
        // The third shot spends the last bullet. Because the asserts expect no out-of-bullets
        // popup and a win panel, that shot must down the last bird.
        Click("gamemanagerbtn", "Shooting");
        Assert.Equal("0", Text("Bullets"));
        Wait(2);
        Assert.False(Shown("OutOfBulletsPopup"));
        Wait(5);
        Assert.True(Shown("WinPanel") && !Shown("FailPanel"));
    }

    [Fact]
    public void LevelButtonsPauseResumeRestartAndLeave()
    {
        ToLevel(1);
        Ads();
        // Pause hides the player, slows time to 0.00001 and shows a Unity Ads video; Resume
        // restores scale 1.
        Click("gamemanagerbtn", "Paused");
        Assert.True(Shown("PausePanel") && !Shown("Player"));
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal(new[] { "Ad: Unity Ads video shown" }, Ads());
        Click("gamemanagerbtn", "Resume");
        Assert.True(!Shown("PausePanel") && Shown("Player"));
        Assert.Equal(1f, Time.timeScale);
        Wait(5);
        // Restart, Next and Home are each clicked with time slowed, to check that each one sets
        // timeScale back to 1.
        Time.timeScale = 0.00001f;
        Restart();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("00:59", Text("Timer"));
        Time.timeScale = 0.00001f;
        Click("gamemanagerbtn", "Next");
        Assert.Equal(1f, Time.timeScale);
        Wait(0.1f);
        Assert.True(Shown("LevelPanel"));
        Click("levelselection", 1);
        Wait(2.1f);
        Time.timeScale = 0.00001f;
        Click("gamemanagerbtn", "Home");
        Assert.Equal(1f, Time.timeScale);
        // Home loads scene 1, the menu.
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void WaterScrollsItsSharedMaterial()
    {
        ToLevel(1);
        var offset = Find("Water").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
        // The offset follows Time.time, with x at 0.01 and y at 0.1 per second; at 2 seconds, x is
        // 0.02 and y is 0.2, checked to five places.
        Assert.Equal(Time.time * 0.1f / 10, offset.x, 5);
        Assert.Equal(Time.time * 0.1f, offset.y, 5);
    }
}
