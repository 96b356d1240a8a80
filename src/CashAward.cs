using UnityEngine;
using UnityEngine.UI;

public class CashAward : MonoBehaviour
{
    public Text CashAwardText;
    public int[] LevelBouties;
    int LevelBounty;

    int LevelBountyShownValue;
    public Text totalCash;
    // Start is called before the first frame update
    void Start()
    {
        // Level 1 reads element 0; a levelId of 0 or beyond the array throws.
        LevelBounty = LevelBouties[StaticVariables.levelId - 1];
        totalCash.text = PlayerPrefs.GetInt(StaticVariables.Cash).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (LevelBountyShownValue < LevelBounty)
        {
            // Rises 100 per frame, so a bounty of 500 is reached in five frames.
            LevelBountyShownValue += 100;
        }

        CashAwardText.text = LevelBountyShownValue.ToString();
    }
}
