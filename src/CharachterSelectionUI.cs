/*
 * Lets the player page through four characters, indices 0 to 3, shows whether the one on show is
 * owned, buys it with saved cash, and opens level selection only for an owned character. The shown
 * index lives in counter and is copied into StaticVariables.CharachterId, which the other handlers
 * and later scenes read. Ownership is a PlayerPrefs int stored under CharPrefs plus the index,
 * where 1 means owned. An unset key reads as 0 and counts as locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharachterSelectionUI : MonoBehaviour
{

    public GameObject Next;
    public GameObject Previous;
    public GameObject[] Charachters;
    public GameObject CharcterLockedInst;
    public GameObject Lock;
    public GameObject PriceTag;
    public GameObject UnlockButton;
    public GameObject NotEnoughCashInst;

    public GameObject PlayButton;
    public GameObject PauseButton;
    public GameObject UpperWatchVideoButton;

    /// <summary>
    /// Index into Charachters of the model on show. Next and Previous are hidden at the ends, so it
    /// stays between 0 and 3.
    /// </summary>
    int counter = 0;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        AdNetwork.showAdMob();
        // Nothing changes counter before Start, so every visit opens on character 0 with Previous
        // hidden and the shared id reset to 0.
        if (counter == 0)
        {
            Previous.SetActive(false);
            StaticVariables.CharachterId = 0;
        }

        Debug.Log("Charachter ID in start : " + StaticVariables.CharachterId);
        Debug.Log(counter);


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void NextButtonPressed()
    {
        Debug.Log("InsideNext");
        Charachters[counter].SetActive(false);
        counter++;
        StaticVariables.CharachterId = counter;
        Debug.Log("Charachter ID : " + StaticVariables.CharachterId);
        Charachters[counter].SetActive(true);
        Previous.SetActive(true);

        // Only the pass where i equals the new id does anything. It shows the lock, price tag and
        // unlock button when that character's flag is not 1, and hides them when it is.
        for(int i=0;i<4;i++){
        if (i == StaticVariables.CharachterId)
        {
            if (PlayerPrefs.GetInt(StaticVariables.CharPrefs + i) == 1)
            {
                Lock.SetActive(false);
                PriceTag.SetActive(false);
                UnlockButton.SetActive(false);
            }
            else
            {
                Lock.SetActive(true);
                PriceTag.SetActive(true);
                UnlockButton.SetActive(true);
            }
        }
        }

        // Reaching index 3 hides Next, which keeps counter from passing the last slot. From 2, one
        // press gives 3 and hides the button.
        if (counter == 3)
        {
            Next.SetActive(false);
        }
        
    }

    public void PreviousButtonPressed()
    {
        Charachters[counter].SetActive(false);
        counter--;
        StaticVariables.CharachterId = counter;
        Debug.Log("Charachter ID : " + StaticVariables.CharachterId);
        Charachters[counter].SetActive(true);
        Next.SetActive(true);

        for (int i = 0; i < 7; i++)
        {
            if (i == StaticVariables.CharachterId)
            {
                if (PlayerPrefs.GetInt(StaticVariables.CharPrefs + i) == 1)
                {
                    Lock.SetActive(false);
                    PriceTag.SetActive(false);
                    UnlockButton.SetActive(false);
                }
                else
                {
                    Lock.SetActive(true);
                    PriceTag.SetActive(true);
                    UnlockButton.SetActive(true);
                }
            }
        }

        // At index 0 Previous is hidden, so counter cannot go below 0.
        if (counter == 0)
        {
            Previous.SetActive(false);
            Next.SetActive(true);
        }
        
    }

    public void PlayButtonPressed()
    {

        // Leaves the scene only if the selected character's flag is 1. Otherwise the locked notice
        // opens and the scene stays.
        for (int i = 0; i < 4; i++)
        {
            if (i == StaticVariables.CharachterId)
            {
                if (PlayerPrefs.GetInt(StaticVariables.CharPrefs + i) == 1)
                {
                    SceneManager.LoadScene("LevelSelection");
                }
                else
                {
                    CharcterLockedInst.SetActive(true);
                }
            }
        }


        Debug.Log("Charachter ID in Level Selection : " + StaticVariables.CharachterId);
    }

    public void OkButtonCharLockedInstPressed()
    {
        CharcterLockedInst.SetActive(false);
    }

    public void BackButtonPressed()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// BuyButtonPressed calls this right after a purchase, so the lock widgets disappear without
    /// paging away and back.
    /// </summary>
    public void UnlockClearButtons()
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == StaticVariables.CharachterId)
            {
                if (PlayerPrefs.GetInt(StaticVariables.CharPrefs + i) == 1)
                {
                    Lock.SetActive(false);
                    PriceTag.SetActive(false);
                    UnlockButton.SetActive(false);
                }
                else
                {
                    Lock.SetActive(true);
                    PriceTag.SetActive(true);
                    UnlockButton.SetActive(true);
                }
            }
        }
    }

    public void BuyButtonPressed()
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == StaticVariables.CharachterId)
            {
                if (PlayerPrefs.GetInt(StaticVariables.CharPrefs + i) == 0)
                {
                    // Cash equal to the price is enough. With 500 cash and a price of 300, cash
                    // becomes 200 and the flag becomes 1.
                    if (PlayerPrefs.GetInt(StaticVariables.Cash) >= StaticVariables.CharacterPrice)
                    {
                        PlayerPrefs.SetInt(StaticVariables.Cash, PlayerPrefs.GetInt(StaticVariables.Cash) - StaticVariables.CharacterPrice);
                        Debug.Log("Player Cash : " + PlayerPrefs.GetInt(StaticVariables.Cash));
                        PlayerPrefs.SetInt(StaticVariables.CharPrefs + i, 1);
                        UnlockClearButtons();
                        Debug.Log("Index at char prefs" + i + " : " + PlayerPrefs.GetInt(StaticVariables.CharPrefs + i));
                    }
                    else
                    {
                        // Hides the play, pause and video buttons while the notice is up.
                        // NotEnoughCashInstOkPressed shows them again.
                        PlayButton.SetActive(false);
                        PauseButton.SetActive(false);
                        UpperWatchVideoButton.SetActive(false);
                        NotEnoughCashInst.SetActive(true);

                    }
                }
            }
        }
    }

    public void NotEnoughCashInstOkPressed()
    {
        PlayButton.SetActive(true);
        PauseButton.SetActive(true);
        UpperWatchVideoButton.SetActive(true);
        NotEnoughCashInst.SetActive(false);
    }


}
