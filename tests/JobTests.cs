/*
 * Plays the example's scenes frame by frame through the real scripts, then asserts on what they
 * show, save and send to the ads object. Load deletes saved prefs, resets the time scale and calls
 * DestroyInstance on the Communicator, then loads a scene and plays its first frame. Play and
 * PlayUntil advance tenth-second frames, and Kill destroys enemies one a frame. The lookup helpers
 * search afresh on each use, because every load removes all objects of the last scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each playing the example's scenes through the scripts.
/// </summary>
public class JobTests
{
    // Loads a scene as the example does, with no saved prefs and no shared state left over.
    static void Load(int scene)
    {
        // Registered on every load, so a scene builder that a test replaced, as the boot test does
        // for scene 0, is restored for the next test.
        Scenes.Register();
        // Clears the prefs and also saves, so values written by an earlier test or run are gone
        // from the file too.
        PlayerPrefs.DeleteAll();
        Communicator.GetInstance().DestroyInstance();
        // A test that stops with time paused would otherwise leave every later frame with zero
        // delta time.
        Time.timeScale = 1;
        Application.LoadLevel(scene);
        // This frame loads the scene and runs its first Start and Update, so a test begins 0.1 s
        // into the level.
        EngineHost.PlayFrame(0.1f);
    }

    static void Play(float seconds)
    {
        // The count is rounded to whole frames, so 209.3 s plays 2093 frames and float error in
        // the product neither adds nor drops one.
        for (int frame = 0; frame < Mathf.Round(seconds * 10); frame++)
        {
            EngineHost.PlayFrame(0.1f);
        }
    }

    static void PlayUntil(Func<bool> done)
    {
        // Gives up after 600 frames, a minute of game time, so that the assertion fails instead of
        // the test hanging.
        for (int frame = 0; frame < 600 && !done(); frame++)
        {
            EngineHost.PlayFrame(0.1f);
        }
        Assert.True(done());
    }

    // Stands in for the player's weapon, which this code does not hold: one enemy a frame.
    static void Kill(int enemies)
    {
        // A destroy only takes effect at the end of the frame that Play runs, so the next search
        // finds a different enemy. The inactive prefab, also tagged enemy, is never found.
        for (int kill = 0; kill < enemies; kill++)
        {
            UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("enemy"));
            Play(0.1f);
        }
    }

    static bool Shown(string name) => GameObject.Find(name) != null;
    static GameManager Manager => GameObject.Find("GameManager").GetComponent<GameManager>();
    static DeathScript Player => GameObject.FindGameObjectWithTag("Player").GetComponent<DeathScript>();
    static List<string> AdsAsked => GameObject.FindGameObjectWithTag("adsObject").GetComponent<AdService>().asked;

    [Fact]
    public void BootCachesTheStartupAdAndLoadsTheMenu()
    {
        Load(0);
        // Read before playing on, because loading the menu removes the boot scene's ads object.
        List<string> asked = AdsAsked;
        Play(0.1f);
        Assert.Equal(new[] { "CacheChartboostStartupAd" }, asked);
        Assert.Equal(0, PlayerPrefs.GetInt("lastloadedLevel", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("last", -1));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("Logo"));

        // A boot scene with no ads object still loads the menu.
        EngineHost.SceneBuilders[0] = () => new GameObject("BootStrap").AddComponent<BootStrapScript>();
        Application.LoadLevel(0);
        // The first frame rebuilds scene 0 with the replaced builder, and the second loads the
        // menu.
        Play(0.2f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SplashShowsTheNextObjectAfterItsDelayInGameTime()
    {
        Load(1);
        GameObject.Find("Logo").GetComponent<DisableAndEnable>().delay = 1;
        // With a time scale of zero every frame has zero delta time, so three seconds of frames
        // add no game time.
        Time.timeScale = 0;
        Play(3);
        Assert.True(Shown("Logo"));
        Assert.False(Shown("MainMenu"));
        Time.timeScale = 1;
        Play(1.1f);
        Assert.False(Shown("Logo"));
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void ThreeKillsOpenTheSafeHouseAndReachingItCompletesTheMission()
    {
        Load(2);
        Kill(3);
        // The spawner counts a kill in the frame after its destroy, so the last kill needs another
        // frame before the score shows it.
        Play(0.2f);
        Assert.True(Shown("SafeHouse"));
        Assert.Equal((Manager.baseScore + 600).ToString(), Manager.ScoreinGame.text);

        // The player's radius of 2 and the safe house's radius of 3 overlap when they share a
        // centre, so the next frame fires OnTriggerEnter on both.
        GameObject.FindGameObjectWithTag("Player").transform.position = GameObject.Find("SafeHouse").transform.position;
        Play(0.2f);
        Assert.Equal(4, Communicator.GetInstance().gameState);
        foreach (string name in new[] { "missionCompletedText", "NextlevelButton", "missionEndTime", "missionStars3" })
        {
            Assert.True(Shown(name), name);
        }
        Assert.Equal(Manager.timeElapsed.text, Manager.missionEndTime.text);
        Assert.Equal(3, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.Equal(GameManager.Score, PlayerPrefs.GetInt("Ranks"));
        Play(2);
        // Passes when the ad was asked for exactly once, whatever other calls the list holds.
        Assert.Single(AdsAsked, "ShowAdsLevelComplete");

        // With 150 s left the mission earns two stars.
        Load(2);
        // All six enemies go, so none reaches the player. The 0.1 s from Load, 0.6 s of kills and
        // 209.3 s make 210 s, which leaves 150 of the 360 s.
        Kill(6);
        Play(209.3f);
        GameObject.FindGameObjectWithTag("Player").transform.position = GameObject.Find("SafeHouse").transform.position;
        Play(0.2f);
        Assert.True(Shown("missionStars2"));
        Assert.False(Shown("missionStars3") || Shown("missionStars1"));
    }

    [Fact]
    public void AnEnemyReachingThePlayerTakesOneBarAndShowsBloodForASecondAndAHalf()
    {
        Load(2);
        DeathScript player = Player;
        PlayUntil(() => player.currentHealth < 10);
        Play(0.1f);
        Assert.Equal(8, player.currentHealth);
        for (int bar = 1; bar <= 6; bar++)
        {
            Assert.Equal(bar == 2, Shown("pwrBar" + bar));
        }
        Assert.True(Shown("bloodScr"));
        Play(1.6f);
        Assert.False(Shown("bloodScr"));
    }

    [Fact]
    public void ThePlayerStandingStillDiesAndTheMissionFails()
    {
        Load(2);
        DeathScript player = Player;
        PlayUntil(() => player.currentHealth == 0);
        Play(0.1f);
        Assert.True(Shown("bloodPar"));
        GameObject blood = player.bloodScr;
        Play(1.8f);
        Assert.False(blood == null);
        Play(0.5f);
        Assert.True(blood == null);
        Assert.Equal(5, Communicator.GetInstance().gameState);
        Assert.True(Shown("MissionFailedText"));
        Assert.True(Shown("missionStars0"));
        for (int bar = 1; bar <= 6; bar++)
        {
            Assert.False(Shown("pwrBar" + bar));
        }
        Play(2);
        Assert.Single(AdsAsked, "ShowAdsGameOver");
    }

    [Fact]
    public void AnEnemyChasesThePlayerInRangeAttacksCloseAndStopsOrIdlesOutOfRange()
    {
        Load(2);
        GameObject enemy = GameObject.FindGameObjectWithTag("enemy");
        Animator anim = enemy.GetComponent<Animator>();
        Vector3 player = GameObject.FindGameObjectWithTag("Player").transform.position;
        float before = Vector3.Distance(enemy.transform.position, player);
        Play(0.5f);
        Assert.True(anim.GetBool("iswalking"));
        Assert.False(anim.GetBool("attack"));
        Assert.True(Vector3.Distance(enemy.transform.position, player) < before);

        enemy.transform.position = player + new Vector3(4, 0, 0);
        Play(0.1f);
        Assert.True(anim.GetBool("iswalking"));
        Assert.True(anim.GetBool("attack"));

        enemy.transform.position = player + new Vector3(2, 0, 0);
        Play(0.1f);
        Assert.False(anim.GetBool("iswalking"));

        enemy.transform.position = player + new Vector3(800, 0, 0);
        Play(0.5f);
        Assert.False(anim.GetBool("iswalking"));
        Assert.False(anim.GetBool("attack"));
        // An unchanged distance of exactly 800 shows that the enemy did not move during those five
        // frames.
        Assert.Equal(800, Vector3.Distance(enemy.transform.position, player));
    }

    [Fact]
    public void TheClockCountsDownFromSixMinutesAndTheLevelFailsAtZero()
    {
        Load(2);
        Kill(6);
        // With the 0.7 s before, 110 s have passed and 250 s are left, shown as 4 : 10.
        Play(109.3f);   // 0.7 s have passed
        Assert.Equal("Time : 4 : 10", Manager.timeElapsed.text);
        Assert.False(Shown("MissionFailedText"));
        Play(250.5f);
        Assert.True(Shown("MissionFailedText"));
        Assert.True(Shown("missionStars0"));
        Play(2);
        Assert.Single(AdsAsked, "ShowAdsGameOver");
    }

    [Fact]
    public void PauseStopsTheClockAndResumeStartsIt()
    {
        Load(2);
        GameObject manager = GameObject.Find("GameManager");
        manager.SendMessage("Pause");
        Play(0.1f);
        string clock = Manager.timeElapsed.text;
        Play(5);
        Assert.Equal(clock, Manager.timeElapsed.text);
        Assert.Equal(1, Communicator.GetInstance().gameState);
        Assert.True(Shown("pauseMenu"));
        Assert.False(Shown("PauseButton"));
        Assert.Equal(new[] { "ShowAdmobInterstitial" }, AdsAsked);

        manager.SendMessage("Resume");
        Play(2);
        Assert.False(Shown("pauseMenu"));
        Assert.NotEqual(clock, Manager.timeElapsed.text);

        // A scene with no ads object still pauses.
        UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("adsObject"));
        Play(0.2f);
        manager.SendMessage("Pause");
        Assert.Equal(1, Communicator.GetInstance().gameState);
        Assert.True(Shown("pauseMenu"));
    }

    [Fact]
    public void TheInstructionScreenHoldsTimeUntilClosed()
    {
        Load(1);
        // Set before the level loads, so it is in place when level 2's scripts start.
        Communicator.GetInstance().InstructionScrn = true;
        Application.LoadLevel(2);
        Play(1);
        Assert.True(Shown("InstructionScreen"));
        Assert.True(Shown("InstrEXit"));
        string clock = Manager.timeElapsed.text;
        Play(2);
        Assert.Equal(clock, Manager.timeElapsed.text);

        GameObject.Find("GameManager").SendMessage("instruct");
        Play(2);
        Assert.False(Shown("InstructionScreen"));
        Assert.False(Shown("InstrEXit"));
        Assert.NotEqual(clock, Manager.timeElapsed.text);
    }

    [Fact]
    public void EndScreenButtonsLoadTheirLevelWithFreshSharedState()
    {
        Load(2);
        // Each button is sent in the level the previous one loaded, so NextLevelPressed is pressed
        // in level 2 and MainMenu in level 3, which uses the same builder.
        foreach ((string button, int level) in new[] { ("RestartPressed", 2), ("NextLevelPressed", 3), ("MainMenu", 1) })
        {
            Communicator before = Communicator.GetInstance();
            before.InstructionScrn = true;
            GameObject.Find("GameManager").SendMessage(button);
            Play(0.1f);
            Assert.Equal(level, Application.loadedLevel);
            Assert.NotSame(before, Communicator.GetInstance());
            Assert.False(Communicator.GetInstance().InstructionScrn);
            Assert.Equal(0, Communicator.GetInstance().gameState);
        }
    }

    [Fact]
    public void AnAdsObjectThatAppearsLateIsAskedToCacheAnInterstitial()
    {
        Load(2);
        UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("adsObject"));
        Play(0.2f);
        // A new object with its own list, so late.asked holds only calls made after it joined.
        AdService late = new GameObject("Ads") { tag = "adsObject" }.AddComponent<AdService>();
        Play(0.1f);
        Assert.Equal(new[] { "CacheInterstitialNew" }, late.asked);
    }
}
