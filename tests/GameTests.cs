/*
 * Checks the game's scripts end to end by sending commands through Program.Execute, the same path
 * as standard input. It then reads object activity, texts, script flags, PlayerPrefs,
 * StaticVariables and the printed output. Each Run call swaps Console output for a fresh writer,
 * so the string it returns holds only that call's lines, Debug.Log lines included. The engine,
 * PlayerPrefs and StaticVariables are static and carry over from test to test, so the constructor
 * puts them back to a known start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, driven through the program's own scenes and commands, then the rules they rest on.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // xUnit builds a new instance for each test, so this runs before every one: time at normal
        // speed, no cash, only level 1 unlocked, only rider 0 owned, and level 1 with rider 0
        // picked.
        Time.timeScale = 1;
        Run("pref Cash 0", "pref LevelPrefs 1", "pref CharPrefs0 1", "pref CharPrefs1 0", "pref CharPrefs2 0", "pref CharPrefs3 0",
            "set levelId 1", "set CharachterId 0");
    }

    static string Run(params string[] commands)
    {
        var output = new StringWriter();
        // The redirection stays after Run returns; the next Run replaces the writer.
        Console.SetOut(output);
        foreach (var command in commands)
        {
            Program.Execute(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// Single throws when the name is missing or repeated. Each load clears the engine, so names
    /// are unique within a scene.
    /// </summary>
    static GameObject Find(string name) { return Engine.objects.Single(g => g.name == name); }
    static bool Shown(string name) { return Find(name).activeInHierarchy; }
    static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    static bool On<T>(string name) where T : Behaviour { return Find(name).GetComponent<T>().enabled; }

    [Fact]
    public void BrowseRiders()
    {
        // The "frames 1" after a load matters because scripts get Start only inside Engine.Frame.
        // Rider2 is index 1, which is locked because CharPrefs1 is 0.
        Run("pref CharPrefs2 1", "load CharachterSelection", "frames 1", "click NextButtonPressed");
        Assert.Equal(1, StaticVariables.CharachterId);
        Assert.True(Shown("Rider2") && Shown("Previous") && Shown("Lock") && Shown("PriceTag") && Shown("UnlockButton"));
        Assert.False(Shown("Rider1"));
        // Index 2 is owned because CharPrefs2 was set above, so the lock, price tag and unlock
        // button hide.
        Run("click NextButtonPressed");
        Assert.False(Shown("Lock") || Shown("PriceTag") || Shown("UnlockButton"));
        // Index 3 is the last rider, so Next disappears.
        Run("click NextButtonPressed");
        Assert.False(Shown("Next"));
        // Three steps back return to index 0, where Previous hides.
        Run("click PreviousButtonPressed", "click PreviousButtonPressed", "click PreviousButtonPressed");
        Assert.Equal(0, StaticVariables.CharachterId);
        Assert.True(Shown("Rider1") && Shown("Next"));
        Assert.False(Shown("Previous") || Shown("Rider4") || Shown("Lock"));
    }

    [Fact]
    public void BuyRiderPaysOnceAndNeedsThePrice()
    {
        // With 600 cash and a price of 300, the second buy of the same rider must not charge
        // again, leaving 300.
        Run("pref Cash 600", "load CharachterSelection", "frames 1", "click NextButtonPressed", "click BuyButtonPressed", "click BuyButtonPressed");
        Assert.Equal(300, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("CharPrefs1"));
        Assert.False(Shown("Lock") || Shown("PriceTag") || Shown("UnlockButton"));
        // Buying rider index 2 spends the remaining 300, so the index 3 buy below fails with 0
        // cash.
        Run("click NextButtonPressed", "click BuyButtonPressed");
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Run("click NextButtonPressed", "click BuyButtonPressed");
        Assert.Equal(0, PlayerPrefs.GetInt("CharPrefs3"));
        Assert.True(Shown("NotEnoughCashNotice") && Shown("Lock"));
        Assert.False(Shown("PlayButton") || Shown("PauseButton") || Shown("UpperWatchVideoButton"));
        Run("click NotEnoughCashInstOkPressed");
        Assert.True(Shown("PlayButton") && Shown("PauseButton") && Shown("UpperWatchVideoButton"));
        Assert.False(Shown("NotEnoughCashNotice"));
    }

    [Fact]
    public void PlayRider()
    {
        // Rider index 1 is not owned, so Play shows the locked notice instead of moving on.
        Run("load CharachterSelection", "frames 1", "click NextButtonPressed", "click PlayButtonPressed");
        Assert.True(Shown("CharacterLockedNotice"));
        Run("click OkButtonCharLockedInstPressed");
        Assert.False(Shown("CharacterLockedNotice"));
        Run("click PreviousButtonPressed", "click PlayButtonPressed");
        Assert.Equal("LevelSelection", SceneManager.loaded);
        // No frame runs between this load and Back, so the back button works without Start.
        Run("load CharachterSelection", "click BackButtonPressed");
        Assert.Equal("MainMenu", SceneManager.loaded);
    }

    [Fact]
    public void LevelLocks()
    {
        // With LevelPrefs 3, locks 1 to 3 hide and locks 4 and 5 stay.
        var output = Run("pref LevelPrefs 3", "load LevelSelection", "frames 1");
        Assert.False(Shown("LevelLock1") || Shown("LevelLock2") || Shown("LevelLock3"));
        Assert.True(Shown("LevelLock4") && Shown("LevelLock5"));
        Assert.Contains("ad: interstitial", output);
        // With the key removed, level 1 still counts as unlocked and level 2 does not.
        PlayerPrefs.DeleteKey("LevelPrefs");
        Run("load LevelSelection", "frames 1");
        Assert.False(Shown("LevelLock1"));
        Assert.True(Shown("LevelLock2"));
    }

    [Fact]
    public void RaceSetUp()
    {
        // levelId and CharachterId pick array entries one apart: level 2 uses Level2, the index 1
        // items, and rider 2 shows PlayerBike3. The level 2 start is z 200 from the program, and
        // the opponent is expected 6 to its side.
        Run("set levelId 2", "set CharachterId 2", "load GamePlay", "frames 1");
        Assert.True(Shown("PlayerBike3") && Shown("Level2") && Shown("Audience2") && Shown("CheckPoints2"));
        Assert.False(Shown("PlayerBike1") || Shown("Level1") || Shown("OpponentBike3"));
        Assert.Equal(new Vector3(0, 0, 200), Find("PlayerBike3").transform.position);
        Assert.Equal(new Vector3(6, 0, 200), Find("OpponentBike2").transform.position);
        Assert.Equal("2", TextOf("LevelNo"));
        Assert.StartsWith("Hit 5 checkpoints", TextOf("ObjectiveText"));
        // At level 5 the fifth opponent appears and is expected 10 ahead of the z 500 start.
        Run("set levelId 5", "load GamePlay", "frames 1");
        Assert.True(Shown("OpponentBike5"));
        Assert.Equal(new Vector3(0, 0, 510), Find("OpponentBike5").transform.position);
    }

    [Fact]
    public void RaceStart()
    {
        // Times add up from the objective button: 0.5 s shows 3, 1.5 s shows 2, 2.0 s shows 1 and
        // 2.5 s shows GO!!!. At 4.0 s the controls and the player bike are on while the opponents
        // still wait.
        Run("set levelId 2", "load GamePlay", "frames 1", "click objectiveButton", "frames 5");
        Assert.True(Shown("StartScreen") && Shown("MainCamera"));
        Assert.Equal("3", TextOf("Counter"));
        Run("frames 10");
        Assert.Equal("2", TextOf("Counter"));
        Run("frames 5");
        Assert.Equal("1", TextOf("Counter"));
        Run("frames 5");
        Assert.Equal("GO!!!", TextOf("Counter"));
        Assert.False(Shown("Controls") || On<BikeControl>("PlayerBike1"));
        Run("frames 15");
        Assert.True(Shown("Controls") && Shown("Meter") && Shown("PowerBar") && On<BikeControl>("PlayerBike1"));
        Assert.False(Shown("StartScreen") || On<BikeControl>("OpponentBike1"));
        // At 5.2 s the second opponent has both its driving scripts on.
        Run("frames 12");
        Assert.True(On<BikeControl>("OpponentBike2") && On<TrafficCarScript>("OpponentBike2"));
    }

    [Fact]
    public void WinPaysUnlocksAndBlocksTheLoss()
    {
        // Setting pickedCheckPoints to 5, equal to totalCheckPoints, wins on the next frame. 100
        // cash plus the level 2 bounty of 1000 gives 1100, and level 3 unlocks because level 2 was
        // the highest open.
        Run("pref LevelPrefs 2", "pref Cash 100", "set levelId 2", "load GamePlay", "frames 1", "set pickedCheckPoints 5", "frames 1");
        Assert.Equal(1100, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelPrefs"));
        Assert.True(Shown("WinScreen") && Find("PlayerBike1").GetComponent<Rigidbody>().isKinematic);
        Assert.False(Shown("Arrow"));
        // A failure flag raised after the win must not switch to the lost screen.
        Run("set levelFailed true", "frames 60");
        Assert.True(Shown("LevelCompleteScreen"));
        Assert.False(Shown("WinScreen") || Shown("LostScreen"));
        Run("frames 70");
        Assert.Equal("1000", TextOf("Bounty"));
        Assert.Equal("1100", TextOf("TotalCash"));
        Assert.Equal("75", TextOf("Award"));
        Assert.False(Shown("GameOverScreen"));
    }

    [Fact]
    public void LossShowsGameOverWithoutPay()
    {
        // 41 frames is 4.1 s, just past the 4.0 s at which RaceStart finds the race live.
        Run("pref Cash 100", "load GamePlay", "frames 1", "click objectiveButton", "frames 41");
        var output = Run("set levelFailed true", "frames 1");
        Assert.True(Shown("LostScreen") && Find("PlayerBike1").GetComponent<Rigidbody>().isKinematic);
        Assert.False(Shown("Controls"));
        Assert.Contains("sound: failed", output);
        // A win after a loss must not pay or show the win screen, so cash stays at 100.
        Run("set pickedCheckPoints 5", "frames 60");
        Assert.True(Shown("GameOverScreen"));
        Assert.False(Shown("LostScreen") || Shown("WinScreen"));
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void PauseResumeAndRestartFromPause()
    {
        Run("load GamePlay", "frames 1", "click objectiveButton", "frames 41", "click pause");
        Assert.True(Shown("PauseScreen"));
        Assert.False(Shown("Controls"));
        Run("click resume");
        Assert.True(Shown("Controls"));
        Assert.False(Shown("PauseScreen"));
        // Reaching the live race again in 41 frames needs the restart to leave time running at
        // full speed, since Engine.Frame scales each frame by Time.timeScale.
        Run("click pause", "click RestartPause", "frames 1", "click objectiveButton", "frames 41");
        Assert.True(Shown("Controls") && On<BikeControl>("PlayerBike1"));
    }

    [Fact]
    public void AfterRaceButtons()
    {
        // These clicks run without frames. GamePlay is loaded again after NextLevel so that a
        // script declaring home is present.
        var output = Run("load GamePlay", "click Restart");
        Assert.Equal("GamePlay", SceneManager.loaded);
        output += Run("click NextLevel");
        Assert.Equal("CharachterSelection", SceneManager.loaded);
        output += Run("load GamePlay", "click home");
        Assert.Equal("MainMenu", SceneManager.loaded);
        // Each of the three buttons prints exactly one interstitial.
        Assert.Equal(3, output.Split("ad: interstitial").Length - 1);
    }

    [Fact]
    public void BannerOnlyInLivePlay()
    {
        Run("load GamePlay", "frames 1");
        Assert.False(AdNetwork.bannerShown);
        Run("click objectiveButton", "frames 41");
        Assert.True(AdNetwork.bannerShown);
        // The banner follows pause and resume, checked one frame after each.
        Run("click pause", "frames 1");
        Assert.False(AdNetwork.bannerShown);
        Run("click resume", "frames 1");
        Assert.True(AdNetwork.bannerShown);
    }

    [Fact]
    public void CashDisplayShowsSavedCash()
    {
        Run("pref Cash 250", "load CharachterSelection", "frames 1");
        Assert.Equal("250", TextOf("Cash"));
        // There is no reload here: the label follows the saved cash on the next frame.
        Run("pref Cash 40", "frames 1");
        Assert.Equal("40", TextOf("Cash"));
    }

    [Fact]
    public void WalkingSoundFollowsWalking()
    {
        Run("load GamePlay", "frames 1");
        Assert.True(Find("WalkingSound").GetComponent<AudioSource>().mute);
        // The sound is unmuted only while walking is true, checked one frame after each change.
        Run("set walking true", "frames 1");
        Assert.False(Find("WalkingSound").GetComponent<AudioSource>().mute);
        Run("set walking false", "frames 1");
        Assert.True(Find("WalkingSound").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void LevelUnlockOnlyFromTheHighestLevelAndNotPastFive()
    {
        // levelId is 1 from the constructor while level 2 is already open, so LevelUnlock changes
        // nothing. At level 5 it stops at 5.
        Run("pref LevelPrefs 2", "load GamePlay", "click LevelUnlock");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelPrefs"));
        Run("pref LevelPrefs 5", "set levelId 5", "click LevelUnlock");
        Assert.Equal(5, PlayerPrefs.GetInt("LevelPrefs"));
        // With the key gone, level 1 counts as the highest open level, so LevelUnlock opens level
        // 2.
        PlayerPrefs.DeleteKey("LevelPrefs");
        Run("set levelId 1", "click LevelUnlock");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelPrefs"));
    }

    [Fact]
    public void CashAwardedDropsToTheTargetAndKeepsItOutsideTheLevels()
    {
        // 14 s after the level 5 win the award shows 150. TargetvaluesSet then gives 50 for level
        // 1, and also for a levelId of 11, beyond the five levels.
        Run("set levelId 5", "load GamePlay", "frames 1", "set pickedCheckPoints 5", "frames 140");
        Assert.Equal("150", TextOf("Award"));
        Run("set levelId 1", "click TargetvaluesSet", "frames 1");
        Assert.Equal("50", TextOf("Award"));
        Run("set levelId 11", "click TargetvaluesSet", "frames 1");
        Assert.Equal("50", TextOf("Award"));
    }
}
