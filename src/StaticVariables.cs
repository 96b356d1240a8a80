/// <summary>
/// Game state shared by the scenes, and the PlayerPrefs key names. levelId is 1-based.
/// </summary>
public class StaticVariables
{
    public static int levelId = 1;
    public static int CharachterId = 0;

    // PlayerPrefs keys.
    public static string Cash = "Cash";
    public static string CharPrefs = "CharPrefs";
    public static string LevelPrefs = "LevelPrefs";

    public static int CharacterPrice = 300;

    public static bool walking;
    public static bool objective;
    public static bool levelComplete;
    public static bool levelFailed;
    public static bool onetime;

    // Must stay positive: a race is won as soon as pickedCheckPoints equals it.
    public static int totalCheckPoints = 5;
    public static int pickedCheckPoints;

    /// <summary>
    /// Clears the state of the last race; called at the start of each race.
    /// </summary>
    public static void reset()
    {
        objective = false;
        levelComplete = false;
        levelFailed = false;
        onetime = false;
        pickedCheckPoints = 0;
        walking = false;
    }
}
