using UnityEngine;
using UnityEngine.UI;

public class LevelLockControl : MonoBehaviour
{

    int UnlockedLevels = 1;
    public GameObject[] LockImages;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        UnlockedLevels = PlayerPrefs.GetInt(StaticVariables.LevelPrefs, UnlockedLevels);
        AdNetwork.ShowChartBoost();
        // Hides the first UnlockedLevels lock images, so a stored 3 opens levels 1-3. An unset key
        // keeps the default 1 and opens level 1.
        for (int i = 0; i < UnlockedLevels; i++)
        {
            LockImages[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }




}
