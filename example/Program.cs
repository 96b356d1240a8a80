/*
 * Stands in for the engine's host. The static constructor points SceneManager.onLoad at Build, so
 * every load first empties the engine and then creates that scene's objects and fills the scripts'
 * public fields by hand. Main passes each standard-input line to Execute until input ends, and
 * Execute picks the action by the first word. Frames go through Engine.Frame, clicks go to the
 * first script that declares the method, and set and pref write StaticVariables fields and
 * PlayerPrefs ints. Show prints one line for each active object, in creation order.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the scenes and wires the scripts' fields as the inspector would,
/// runs frames of FrameLength seconds and relays button clicks. Commands come one a line on
/// standard input: load SCENE, click METHOD, frames N, set FIELD VALUE, pref KEY VALUE, show.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frames step is this many seconds before Time.timeScale scales it, so at scale 1 "frames
    /// 10" moves waiting coroutines one second on.
    /// </summary>
    public const float FrameLength = 0.1f;

    static Program()
    {
        // A static constructor runs before Main or Execute first touch Program, so the hook is in
        // place before any load. Without it LoadScene would only clear the engine and leave the
        // scene empty.
        SceneManager.onLoad = Build;
    }

    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        // RemoveEmptyEntries lets words be split by several spaces. A blank line yields no words,
        // FirstOrDefault gives null and the null case does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                break;
            case "click":
                Click(words[1]);
                break;
            case "frames":
                // The count goes down to zero, so 0 or a negative number runs no frame.
                for (int n = int.Parse(words[1]); n > 0; n--)
                {
                    Engine.Frame(FrameLength);
                }
                break;
            case "set":
                // Looks up a public static field of StaticVariables by its exact name, and
                // Convert.ChangeType turns the text into that field's type: "set levelId 2" stores
                // the int 2, and "set levelFailed true" stores the bool true.
                var field = typeof(StaticVariables).GetField(words[1]);
                field.SetValue(null, Convert.ChangeType(words[2], field.FieldType));
                break;
            case "pref":
                // Only int prefs can be set; the value is parsed as an int before it is saved.
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Calls the public method of that name on the scene's script that has it, as a UI button does.</summary>
    static void Click(string method)
    {
        // Scripts are searched in object creation order, then component order. Neither enabled nor
        // active state is checked, so a disabled script on a hidden object still receives the
        // click. The first script that declares the method wins.
        foreach (var script in Engine.objects.SelectMany(g => g.components).OfType<MonoBehaviour>())
        {
            // DeclaredOnly keeps inherited members such as StartCoroutine from matching; only
            // methods declared by the script's own class count.
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (found != null)
            {
                // The method is invoked with no arguments, so it has to take no parameters.
                found.Invoke(script, null);
                return;
            }
        }
        Console.WriteLine("no script has " + method);
    }

    static void Show()
    {
        // Only objects active in the hierarchy are printed, so children of a hidden parent are
        // left out too.
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var line = g.name;
            foreach (var c in g.components)
            {
                if (c is Text t)
                {
                    line += " \"" + t.text + "\"";
                }
                // "(muted)" is shown only for an enabled AudioSource. A disabled one is reported
                // as "(AudioSource off)" by the check below instead.
                if (c is AudioSource a && a.enabled && a.mute)
                {
                    line += " (muted)";
                }
                if (c is Behaviour b && !b.enabled)
                {
                    line += " (" + c.GetType().Name + " off)";
                }
                if (c is Rigidbody r && r.isKinematic)
                {
                    line += " (kinematic)";
                }
            }
            // A Vector3 struct compares field by field, so the position is printed only when it is
            // not (0, 0, 0).
            if (!g.transform.position.Equals(new Vector3()))
            {
                line += " at " + g.transform.position;
            }
            Console.WriteLine(line);
        }
    }

    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        var g = new GameObject(name);
        // Active is set on the object itself. A child made active still counts as hidden while its
        // parent is inactive.
        g.SetActive(active);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        return g;
    }

    static GameObject[] Many(string name, int count, bool active = false)
    {
        // Names are numbered from 1 while array indexes start at 0: Many("Rider", 4) gives Rider1
        // to Rider4, with Rider1 at index 0. The objects start inactive unless asked otherwise.
        return Enumerable.Range(1, count).Select(i => Make(name + i, active)).ToArray();
    }

    static Text Label(string name, GameObject parent = null)
    {
        // The label's object is active, and its text stays null until a script writes it.
        return Make(name, true, parent).AddComponent<Text>();
    }

    /// <summary>Builds the scene of that name; MainMenu holds none of these scripts and stays empty.</summary>
    static void Build(string scene)
    {
        Console.WriteLine("scene: " + scene);
        // Scene names must match exactly as spelled. Any other name, MainMenu included, gets only
        // the printed line and no objects.
        if (scene == "CharachterSelection")
        {
            var ui = Make("CharachterSelectionUI").AddComponent<CharachterSelectionUI>();
            ui.Next = Make("Next");
            ui.Previous = Make("Previous");
            ui.Charachters = Many("Rider", 4);
            // Only the first rider starts shown, matching the initial CharachterId of 0.
            ui.Charachters[0].SetActive(true);
            // The notices, lock, price tag and unlock button start hidden; the play, pause and
            // watch-video buttons start shown.
            ui.CharcterLockedInst = Make("CharacterLockedNotice", false);
            ui.Lock = Make("Lock", false);
            ui.PriceTag = Make("PriceTag", false);
            ui.UnlockButton = Make("UnlockButton", false);
            ui.NotEnoughCashInst = Make("NotEnoughCashNotice", false);
            ui.PlayButton = Make("PlayButton");
            ui.PauseButton = Make("PauseButton");
            ui.UpperWatchVideoButton = Make("UpperWatchVideoButton");
            Make("CashDisplay").AddComponent<CashDisplay>().Cashtext = Label("Cash");
        }
        else if (scene == "LevelSelection")
        {
            // All five level locks start active.
            Make("LevelLockControl").AddComponent<LevelLockControl>().LockImages = Many("LevelLock", 5, true);
        }
        else if (scene == "GamePlay")
        {
            BuildGamePlay();
        }
    }

    static void BuildGamePlay()
    {
        var gc = Make("GameController").AddComponent<GameController>();
        gc.audio = gc.gameObject.AddComponent<AudioSource>();
        // The clips get names so that AudioSource.PlayOneShot prints them as "sound: clap",
        // "sound: start" or "sound: failed".
        gc.clapSound = new AudioClip { name = "clap" };
        gc.startGameSound = new AudioClip { name = "start" };
        gc.GameFailedSound = new AudioClip { name = "failed" };
        // There is one bounty per level. The same array object is handed to CashAward below, so
        // both scripts read the same values.
        gc.LevelBounties = new[] { 500, 1000, 1500, 2000, 2500 };
        gc.levels = Many("Level", 5);
        gc.playerMotorBike1StartingPositions = Many("StartPosition", 5);
        for (int i = 0; i < 5; i++)
        {
            // Start positions step 100 along z: index 0 sits at (0, 0, 100), index 1 at (0, 0,
            // 200), and so on up to (0, 0, 500) at index 4.
            gc.playerMotorBike1StartingPositions[i].transform.position = new Vector3(0, 0, 100 * (i + 1));
        }
        gc.audience = Many("Audience", 5);
        gc.checkPoints = Many("CheckPoints", 5);
        gc.starterCamTargets = Many("StarterCamTarget", 5);
        gc.playerMotorBikes = Many("PlayerBike", 4);
        // Player bikes get a Rigidbody and a BikeControl that starts disabled, so Show reports
        // "(BikeControl off)" until a script enables it.
        foreach (var bike in gc.playerMotorBikes)
        {
            bike.AddComponent<Rigidbody>();
            bike.AddComponent<BikeControl>().enabled = false;
        }
        // Opponents get both driving scripts disabled and no Rigidbody.
        gc.opponentMotorBikes = Many("OpponentBike", 5);
        foreach (var bike in gc.opponentMotorBikes)
        {
            bike.AddComponent<BikeControl>().enabled = false;
            bike.AddComponent<TrafficCarScript>().enabled = false;
        }
        gc.objectiveScreen = Make("ObjectiveScreen");
        // The label is a child of the objective screen, so it hides whenever that screen is
        // inactive.
        gc.objectiveText = Label("ObjectiveText", gc.objectiveScreen);
        gc.gamePlayStartScreen = Make("StartScreen", false);
        gc.pauseScreen = Make("PauseScreen", false);
        gc.winScreen = Make("WinScreen", false);
        gc.lostScreen = Make("LostScreen", false);
        gc.gameOverScreen = Make("GameOverScreen", false);
        gc.levelCompleteScreen = Make("LevelCompleteScreen", false);
        // The award scripts and their labels sit under the level-complete screen, which starts
        // inactive. Show omits them, and Engine.Frame runs neither their Start nor their Update,
        // until the screen is switched on.
        var award = gc.levelCompleteScreen.AddComponent<CashAward>();
        award.LevelBouties = gc.LevelBounties;
        award.CashAwardText = Label("Bounty", gc.levelCompleteScreen);
        award.totalCash = Label("TotalCash", gc.levelCompleteScreen);
        gc.levelCompleteScreen.AddComponent<CashAwarded>().CashAward = Label("Award", gc.levelCompleteScreen);
        gc.controls = Make("Controls", false);
        gc.meter = Make("Meter", false);
        gc.powerBar = Make("PowerBar", false);
        gc.counterText = Label("Counter");
        gc.levelNo = Label("LevelNo");
        // The main camera starts inactive and the starter camera active; each carries its own
        // AudioListener.
        gc.mainCamera = Make("MainCamera", false);
        gc.mainCamera.AddComponent<AudioListener>();
        gc.starterCam = Make("StarterCam");
        gc.starterCam.AddComponent<AudioListener>();
        // Four rider sound objects, inactive, each with an AudioSource.
        gc.audioSource = Many("RiderSound", 4);
        foreach (var sound in gc.audioSource)
        {
            sound.AddComponent<AudioSource>();
        }
        // Tagged so that FindGameObjectWithTag("Arrow") finds it while it is active.
        Make("Arrow").tag = "Arrow";
        // The walking sound object stays active and carries its AudioSource next to
        // CharachterWalkingSoundControl.
        var walking = Make("WalkingSound");
        walking.AddComponent<AudioSource>();
        walking.AddComponent<CharachterWalkingSoundControl>();
    }
}
