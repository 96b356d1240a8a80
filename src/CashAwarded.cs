/*
 * Counts a cash award label up from zero to a target chosen by the current level. Start sets the
 * target once through TargetvaluesSet, and Update then adds two per frame and writes the value to
 * the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashAwarded : MonoBehaviour
{
    public Text CashAward;
    int TargetValue;
    int CurrentValue;
    // Start is called before the first frame update
    void Start()
    {
        TargetvaluesSet();
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentValue < TargetValue)
        {
            CurrentValue += 2;
        }
        else
        {
            // The step of two can pass an odd target. For 75 the count goes from 74 to 76, shows
            // 76 for one frame, then drops back here to 75.
            CurrentValue = TargetValue;
        }
        CashAward.text = CurrentValue.ToString();
    }

    public void TargetvaluesSet()
    {
        // Any levelId outside 1 to 10 leaves TargetValue at 0, so the text stays at 0.
        switch (StaticVariables.levelId)
        {
            case 1:
                TargetValue = 50;
                break;
            case 2:
                TargetValue = 75;
                break;
            case 3:
                TargetValue = 100;
                break;
            case 4:
                TargetValue = 125;
                break;
            case 5:
                TargetValue = 150;
                break;
            case 6:
                TargetValue = 175;
                break;
            case 7:
                // Levels 7 through 10 all award 200.
                TargetValue = 200;
                break;
            case 8:
                TargetValue = 200;
                break;
            case 9:
                TargetValue = 200;
                break;
            case 10:
                TargetValue = 200;
                break;
        }

    }
}
