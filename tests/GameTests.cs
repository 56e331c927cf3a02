/*
 * Plays the game end to end by feeding the Host text commands such as click, toggle, ride, wait,
 * slide and stop, then checks the scenes it shows, its text from Host.Show, the console log, the
 * save file and the sheet file. Every test first calls Start, directly or through Road, which
 * gives the run a fresh save folder, resets the static game state and builds a new Host. Do then
 * runs the commands strictly in order, so each assertion sees the state left by the commands
 * before it. Start may be called again within one test to begin a second run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine and the scripts keep static state, as in Unity: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the game, played through the host's scenes with the player's commands.
/// </summary>
public class GameTests
{
    /// <summary>The README's lap, from the start to the end of the course.</summary>
    static readonly string[] Lap = { "ride 35 0 40", "wait 4", "ride 100 0 40", "wait 4", "ride 100 60 40", "ride 0 60 40", "ride 0 0 40" };
    /// <summary>
    /// Ticking all three is what lets time run on the road: with only two ticked, the lights stay
    /// red and the popup stays up.
    /// </summary>
    static readonly string[] Signals = { "toggle Helmet", "toggle Mirrors", "toggle Lights" };
    /// <summary>
    /// Five TestMode clicks in a row bring the lap to its end without riding it; the upload test
    /// relies on this to reach the end-lap popup.
    /// </summary>
    static readonly string[] TestModeLap = Enumerable.Repeat("click TestMode", 5).ToArray();

    Host host;
    string folder;
    /// <summary>
    /// xUnit makes a new instance for each test, so this log gathers the console output of one
    /// test, across all of its Start calls.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Both paths depend on folder and so are valid only after Start.
    /// </summary>
    string SaveFile => Path.Combine(folder, SaveGame.saveFileName);
    string SheetFile => Path.Combine(folder, GSFU_Demo_Utils.SheetFileName);

    /// <summary>A new run of the game on a save folder of its own, holding the saved data if any.</summary>
    void Start(string saved = null)
    {
        // A unique folder per run keeps one run's save from being read by the next.
        folder = Path.Combine(Path.GetTempPath(), "riding-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // Set before the Host is created at the end of Start.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        if (saved != null)
        {
            File.WriteAllText(SaveFile, saved);
        }
        // Static fields outlive a run, so leftovers from an earlier test are cleared here, and the
        // volume goes back to 1, which MenusOpenAndComeBack checks while the splash shows.
        SaveGame.instance = null;
        GameLogic.isRaceStarted = false;
        AudioListener.volume = 1;
        // Redirected so lines such as "Sound: FuelReminder" can be found in log.
        Console.SetOut(log);
        host = new Host();
    }

    /// <summary>
    /// Laps(2, 61) gives {"completedLaps":[61,61],"soundVolume":1}.
    /// </summary>
    static string Laps(int count, float time = 60) =>
        "{\"completedLaps\":[" + string.Join(",", Enumerable.Repeat(time, count)) + "],\"soundVolume\":1}";

    /// <summary>From the main menu to Scene1Road by the Test menu's button, signals ticked.</summary>
    void Road(string saved = null, string button = "Beginners")
    {
        Start(saved);
        Do("click Play", "click Test", "click " + button);
        Do(Signals);
    }

    void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            host.Run(command);
        }
    }

    static string Show() => Host.Show();

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden popup counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Used only in road scenes, where an object named Bike exists.
    /// </summary>
    static Vector3 Bike => GameObject.Find("Bike").transform.position;

    [Fact]
    public void MenusOpenAndComeBack()
    {
        // The saved 0.4 takes effect only once the splash is gone after three seconds; until then
        // the volume stays at 1.
        Start("{\"completedLaps\":[],\"soundVolume\":0.4}");
        Assert.True(Shown("SplashScreen"));
        Assert.Equal(1f, AudioListener.volume);
        Do("wait 3.1");
        Assert.False(Shown("SplashScreen"));
        Assert.Equal(0.4f, AudioListener.volume);

        foreach (var (button, menu) in new[] { ("Play", "PlayMenu"), ("Status", "AwardsMenu"), ("Help", "HelpMenu"), ("Settings", "SettingsMenu") })
        {
            Do("click " + button);
            Assert.True(Shown(menu));
            Assert.False(Shown("MainMenu"));
            Do("click Home");
            Assert.True(Shown("MainMenu"));
            Assert.False(Shown(menu));
        }
        // Close in the Test menu goes back to the Play menu, not to the main menu.
        Do("click Play", "click Test", "click Close");
        Assert.True(Shown("PlayMenu"));
        Assert.False(Shown("TestMenu"));

        Do("click Home", "click Exit");
        Assert.True(host.Quit);
    }

    [Fact]
    public void SliderSetsAndSavesTheVolume()
    {
        Start();
        // The slider applies the volume at once, but the file is written only on leaving the menu
        // with Home.
        Do("click Settings", "slide soundSlider 0.25");
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.False(File.Exists(SaveFile));
        Do("click Home");
        Assert.Contains("\"soundVolume\":0.25", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void StatusShowsPointsTimeAndRank()
    {
        // Eight laps of 61 s total 488 s, shown as 08:08, with 80 points and the bronze rank.
        Start(Laps(8, 61));
        Do("click Status");
        Assert.Contains("PointsText: 80", Show());
        Assert.Contains("TimeText: 08:08", Show());
        Assert.Equal("BronzeAward(Clone)", GameObject.Find("Rank").transform.GetChild(0).name);
        // Opening Status again keeps one rank child and does not add a second.
        Do("click Home", "click Status");
        Assert.Equal(1, GameObject.Find("Rank").transform.childCount);

        Start(Laps(6));
        Do("click Status");
        Assert.Equal("NoRank(Clone)", GameObject.Find("Rank").transform.GetChild(0).name);
    }

    [Fact]
    public void TestMenuUnlocksAndStartsLaps()
    {
        Start(Laps(8));
        Do("click Play", "click Test");
        var locked = Show().Split('\n').Single(l => l.StartsWith("Locked: "));
        Assert.Equal("Locked: Advanced, IntermediateLap2, IntermediateLap3, IntermediateLap4, IntermediateLap5, IntermediateLap6, "
                     + "AdvancedLap0, AdvancedLap1, AdvancedLap2, AdvancedLap3, AdvancedLap4, AdvancedLap5, AdvancedLap6", locked.Trim());
        // The first child is active on a locked button and inactive on an open one.
        Assert.False(GameObject.Find("BeginnerLap6").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(GameObject.Find("AdvancedLap0").transform.GetChild(0).gameObject.activeSelf);

        // A locked button leaves the Test menu open, while an open one starts its lap; here
        // IntermediateLap1 gives lap 2.
        Do("click AdvancedLap0", "wait 0.1");
        Assert.True(Shown("TestMenu"));
        Do("click IntermediateLap1", "wait 0.1");
        Assert.Equal(2, GameLogic.currentLap);
        Assert.True(Shown("LapBorders2(Clone)"));

        Start(Laps(8));
        Do("click Play", "click Test", "click Intermediate", "wait 0.1");
        Assert.Equal(8, GameLogic.currentLap);
        Assert.True(Shown("SignalsPanel8(Clone)"));
    }

    [Fact]
    public void TimeStandsStillUntilTheSignalsAreTicked()
    {
        Start();
        Do("click Play", "click Test", "click BeginnerLap0", "wait 5", "toggle Helmet", "toggle Mirrors", "wait 5");
        Assert.Contains("Traffic light: Red", Show());
        Assert.True(Shown("SignalsPopup"));

        Do("toggle Lights");
        Assert.False(Shown("SignalsPopup"));
        // Time only starts with the third toggle, so the timer still reads zero; 4.5 s later the
        // light has turned yellow.
        Assert.Contains("Timer: 00:00", Show());
        Do("wait 4.5");
        Assert.Contains("Traffic light: Yellow", Show());
    }

    [Fact]
    public void CheckpointsInOrderMoveScoreProgressAndTimer()
    {
        Road();
        Do(Lap.Take(3).ToArray());
        Assert.Contains("Score: 1", Show());
        Assert.Contains("Progress: 2", Show());
        Assert.DoesNotContain("Timer: 00:00", Show());

        Road();
        // Skipping the checkpoints to reach (100, 40) scores nothing, and reaching (70, 60) then
        // gives 3.
        Do("ride 100 40 40");
        Assert.Contains("Score: 0", Show());
        Do("ride 70 60 40");
        Assert.Contains("Score: 3", Show());
    }

    [Fact]
    public void LapCompletesToTheEndLapPopupAndTheNextLap()
    {
        Road();
        Do(Lap);
        // The save holds one lap time starting with 3, that is 30 to 39.x seconds; the bike is
        // back at its start and the popup waits for the signals.
        Assert.Matches("^\\{\"completedLaps\":\\[3[0-9.]+\\]", File.ReadAllText(SaveFile));
        Assert.Equal(new Vector3(0, 0.61f, 0), Bike);
        Assert.False(Shown("EndLapPopup"));

        Do(Signals);
        Assert.Contains("Message: Lap 1 complete!", Show());
        Assert.Contains("TimeText: 00:3", Show());
        Assert.Contains("ScoreText: 4", Show());

        Do("click NextLevel");
        Assert.Equal(1, GameLogic.currentLap);
        Assert.True(Shown("LapBorders1(Clone)") && Shown("SignalsPanel1(Clone)"));
        Assert.False(Shown("LapBorders0(Clone)"));

        // A saved lap time gives way only to a faster one.
        foreach (var (saved, kept) in new[] { (90, "3[0-9.]+"), (20, "20") })
        {
            Road(Laps(1, saved), "BeginnerLap0");
            Do(Lap);
            Assert.Matches("^\\{\"completedLaps\":\\[" + kept + "\\]", File.ReadAllText(SaveFile));
        }
    }

    [Fact]
    public void EndLapScoreIsUploadedUnlessTheCardNumberIsEmpty()
    {
        Road();
        Do(TestModeLap);
        Do(Signals);
        // The sheet line starts with the card number 1001 and the score 4.
        Assert.Matches("^1001,4,", File.ReadAllText(SheetFile));

        Road();
        // With an empty card number the popup still shows the score, but no sheet file is written.
        Object.FindObjectsOfType<GameManager>()[0].cardNumber = "";
        Do(TestModeLap);
        Do(Signals);
        Assert.Contains("ScoreText: 4", Show());
        Assert.False(File.Exists(SheetFile));
    }

    [Fact]
    public void FailuresShowTheirMessageAndRestartTheLap()
    {
        Road();
        Do(Lap.Take(3).ToArray());
        // After the first three steps, riding at 80 fails on speed within half a second.
        Do("ride 100 10 80", "wait 0.5");
        Assert.Contains("Message: Over the speed limit!", Show());
        Do("click Restart", "wait 0.6");
        Assert.Equal(new Vector3(0, 0.61f, 0), Bike);
        Assert.Contains("Progress: 0%", Show());
        Assert.Contains("Timer: 00:00", Show());
        Assert.Contains("Score: 0", Show());

        // Each entry holds commands joined by '|', split before running.
        foreach (var (ride, message) in new[] { ("ride 0 -20 30|wait 1.5", "You left the road!"), ("ride 25 0 30|ride 25 10 30", "You crossed the pattern's side!"),
                                                ("ride 25 0 30|stop|wait 1", "You stopped inside the pattern!") })
        {
            Do(ride.Split('|'));
            Assert.Contains("Message: " + message, Show());
            Do("click Restart", "wait 0.6");
            Assert.False(Shown("FailMessagePopup"));
        }
    }

    [Fact]
    public void ZebraFailsOnlyWhileTheBoyIsOnTheRoad()
    {
        Road();
        var boy = GameObject.Find("Boy").transform;
        // At first the boy stands beyond z = 5, off the zebra, so passing it is allowed; 3.5 s
        // later he is on it, and riding back across fails.
        Do("ride 35 0 40", "wait 4", "ride 60 0 40");
        Assert.False(Shown("FailMessagePopup"));
        Assert.True(boy.position.z > 5);
        Do("wait 3.5", "ride 40 0 40");
        Assert.Contains("Message: The boy was on the zebra crossing!", Show());

        // A restart sends the boy back below z = -10, and four more seconds pass without a fail.
        Do("click Restart", "wait 4");
        Assert.True(boy.position.z < -10);
        Do("wait 4");
        Assert.False(Shown("FailMessagePopup"));
    }

    [Fact]
    public void TrafficLightChangesAndFailsOnRed()
    {
        Road();
        // The light stays red for about 4 s, is yellow for 1.5 s and green for about 6 s: red at
        // 3.9, yellow at 4.1, green from 5.6 to 11.4 and red again at 11.6.
        Do("wait 3.9");
        Assert.Contains("Traffic light: Red", Show());
        Do("wait 0.2");
        Assert.Contains("Traffic light: Yellow", Show());
        Do("wait 1.5");
        Assert.Contains("Traffic light: Green", Show());
        Do("wait 5.8");
        Assert.Contains("Traffic light: Green", Show());
        Do("wait 0.2");
        Assert.Contains("Traffic light: Red", Show());

        var fails = 0;
        var fail = PlayerLogic.onFailTrafficLightRule;
        // The wrapper counts calls but keeps the original behaviour, so the test can check the
        // rule fires once.
        PlayerLogic.onFailTrafficLightRule = () => { fails++; fail(); };
        // The first crossing, on green, passes; after going back to y = 10 and waiting 3 s, the
        // second one meets red and fails.
        Do("click TestMode", "wait 4.5", "ride 100 30 40");
        Assert.False(Shown("FailMessagePopup"));
        Do("ride 100 10 40", "wait 3", "ride 100 30 40");
        Assert.Contains("Message: You rode through a red light!", Show());
        Assert.Equal(1, fails);
    }

    [Fact]
    public void TurnLightShowsInPattern4()
    {
        Road();
        // The turn light shows at x = 25 and is gone by x = 35.
        Do("ride 25 0 40");
        Assert.True(Shown("TurnLight"));
        Do("ride 35 0 40");
        Assert.False(Shown("TurnLight"));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsGoOn()
    {
        Road();
        // While paused, five seconds leave the light red; after Resume, three seconds turn it
        // yellow.
        Do("ride 15 0 40", "click Pause", "wait 5");
        Assert.Contains("Traffic light: Red", Show());
        Do("click Resume", "wait 3");
        Assert.Contains("Traffic light: Yellow", Show());
        Do("click Pause", "click Close");
        // Closing the pause panel sets the time scale back to 1.
        Assert.Equal(1, Time.timeScale);

        Do("click Pause", "click Restart", "wait 0.6");
        Assert.Equal(new Vector3(0, 0.61f, 0), Bike);
        // Exit returns to the main menu, and the splash has gone after 3.1 s.
        Do("click Pause", "click Exit", "wait 3.1");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("SplashScreen"));
    }

    [Fact]
    public void FuelReminderGivesWayToTheFuelPopUp()
    {
        Road();
        Do(Lap.Take(5).ToArray());
        // Reaching (40, 60) shows the reminder and logs its sound.
        Do("ride 40 60 40");
        Assert.True(Shown("FuelReminder"));
        Assert.Contains("Sound: FuelReminder", log.ToString());
        Do("ride 23 60 40", "wait 0.5", "ride 21.5 60 40");
        Assert.True(Shown("FuelPopUp"));
        Assert.False(Shown("FuelReminder"));

        // SinglePlayAudio drops its clip while the shared source plays another.
        AudioPlayer.PlaySound(new AudioClip { name = "Long", length = 5 });
        GameObject.Find("FuelPopUp").GetComponent<SinglePlayAudio>().PlaySound();
        // The log ends with the long clip, so the popup's own clip was not played over it.
        Assert.EndsWith("Sound: Long", log.ToString().TrimEnd());
        // The popup hides itself about 2 s after it appears.
        Do("wait 2.1");
        Assert.False(Shown("FuelPopUp"));
    }

    [Fact]
    public void TestModeAndMirror()
    {
        Road();
        Do("click TestMode");
        // One TestMode click moves the bike to (70, 0.61, 0) and gives a score of 1.
        Assert.Equal(new Vector3(70, 0.61f, 0), Bike);
        Assert.Contains("Score: 1", Show());

        var mirror = GameObject.Find("RearMirror").transform;
        // A dot product above 0.999 means the mirror faces away from MirrorTarget to within about
        // 2.6 degrees.
        var away = (mirror.localPosition - GameObject.Find("MirrorTarget").transform.localPosition).normalized;
        Assert.True(Vector3.Dot(mirror.localRotation * Vector3.forward, away) > 0.999f);
    }
}
