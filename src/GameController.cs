/*
 * Builds one race from the level and character chosen in earlier scenes, then checks shared static
 * flags every frame to end it in a win or a loss. Start places the player's bike and as many
 * opponent bikes as the level number at that level's start point. It also turns on the level's
 * scenery, audience and checkpoints, and most arrays are indexed by levelId minus 1. Dismissing
 * the objective screen starts the countdown coroutines, and Update drives the on-screen count
 * after that. When every checkpoint is picked, or levelFailed is set, Update runs the matching end
 * sequence once, guarded by StaticVariables.onetime. A win also pays the level bounty and may
 * unlock the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

    public GameObject[] levels;
    public GameObject[] playerMotorBike1StartingPositions;
	public GameObject[] opponentMotorBikes;
	public GameObject[] playerMotorBikes;
    public GameObject[] audience;
	public GameObject[] checkPoints ;

    /// <summary>
    /// Cash paid for winning each level, indexed by levelId minus 1.
    /// </summary>
    public int[] LevelBounties;
    
    
    public GameObject[] starterCamTargets;
    public GameObject currentStartTarget;
    public GameObject currentLevel;
    public GameObject currentMotorBike;
    
    public GameObject gameOverScreen;
    public GameObject levelCompleteScreen;

    public GameObject gamePlayStartScreen;
    public GameObject controls, meter, powerBar;
    public Text counterText;
    /// <summary>
    /// Seconds left on the start count. Start sets it to 3, and counterTextStart lowers it each
    /// frame.
    /// </summary>
    public float startCounter;
    public GameObject starterCam, pauseScreen, mainCamera;

    public AudioClip clapSound;
    public AudioSource audio;
    public Text levelNo;

    public GameObject objectiveScreen;
    public Text objectiveText;

    /// <summary>
    /// Offset along z, in steps of 2, for opponent start spots on levels above 4.
    /// </summary>
    int positionLevel5;

    public GameObject winScreen, lostScreen;

    /// <summary>
    /// Found by tag in every Update, so the end sequences can hide it.
    /// </summary>
    private GameObject arrow;

	/// <summary>
	/// One object per character, indexed by CharachterId. The winner's entry is switched on at
	/// level complete.
	/// </summary>
	public GameObject[] audioSource;

	public AudioClip startGameSound;
	public AudioClip GameFailedSound;

	/// <summary>
	/// Offset along x, in steps of 3, for opponent start spots on levels 1 to 4.
	/// </summary>
	int position;

	// Use this for initialization
	void Start () {
        StaticVariables.reset();
        startCounter = 3.0f;
		
		// levelId starts at 1, so level 1 uses entry 0 of the start positions, camera targets,
		// audience and checkpoints.
		currentMotorBike = playerMotorBikes[StaticVariables.CharachterId];
		currentMotorBike.transform.position = playerMotorBike1StartingPositions[StaticVariables.levelId - 1].transform.position;
        currentMotorBike.transform.rotation = playerMotorBike1StartingPositions[StaticVariables.levelId - 1].transform.rotation;
        currentMotorBike.SetActive(true);
        

        currentStartTarget = starterCamTargets[StaticVariables.levelId - 1];
        
        audience[StaticVariables.levelId - 1].SetActive(true);
        checkPoints[StaticVariables.levelId - 1].SetActive(true);

		position = 3;  //consecutive start spots.
        positionLevel5 = 2;

        // There is one opponent per level number. Level 3 places opponents 0 to 2 at the start
        // point plus 3, 6 and 9 on x. Level 5 places five opponents at plus 2, 4, 6, 8 and 10 on
        // z.
        for (int m = 0; m < StaticVariables.levelId; m++)
        {
            if (StaticVariables.levelId <= 4)
            {
                opponentMotorBikes[m].transform.position = playerMotorBike1StartingPositions[StaticVariables.levelId - 1].transform.position + new Vector3(position,0,0);
                opponentMotorBikes[m].transform.rotation = playerMotorBike1StartingPositions[StaticVariables.levelId - 1].transform.rotation;
                opponentMotorBikes[m].SetActive(true);
            }
            else
            {
                opponentMotorBikes[m].transform.position = playerMotorBike1StartingPositions[StaticVariables.levelId - 1].transform.position + new Vector3(0, 0, positionLevel5);
                opponentMotorBikes[m].transform.rotation = playerMotorBike1StartingPositions[StaticVariables.levelId - 1].transform.rotation;
                opponentMotorBikes[m].SetActive(true);
            }
            position = position + 3; //consecutive start spots.
            positionLevel5 = positionLevel5 + 2;
        }
       

        currentLevel = levels[StaticVariables.levelId - 1];
        currentLevel.SetActive(true);

        levelNo.text = StaticVariables.levelId.ToString();
        objectiveText.text = "Hit " + StaticVariables.totalCheckPoints+ " checkpoints & Reach Finish Point Before The Opponent Bikes Do..";
		
    }

    // Update is called once per frame
    void Update () {

        // The two conditions are exact opposites. Ads stop while any overlay screen is up and are
        // shown during plain driving.
        if (pauseScreen.activeInHierarchy || gameOverScreen.activeInHierarchy || levelCompleteScreen.activeInHierarchy || objectiveScreen.activeInHierarchy || gamePlayStartScreen.activeInHierarchy || winScreen.activeInHierarchy || lostScreen.activeInHierarchy)
        {
            AdNetwork.stopAdMob();
        }

        if (!pauseScreen.activeInHierarchy && !gameOverScreen.activeInHierarchy && !levelCompleteScreen.activeInHierarchy && !objectiveScreen.activeInHierarchy && !gamePlayStartScreen.activeInHierarchy && !winScreen.activeInHierarchy && !lostScreen.activeInHierarchy)
        {
            AdNetwork.showAdMob();
        }

        arrow = GameObject.FindGameObjectWithTag("Arrow");
        
        // objective becomes true in objectiveButton, so the count starts only after the objective
        // screen is dismissed.
        if (StaticVariables.objective)
        {
            counterTextStart();
        }
        

        // Once the picked count equals the total, levelComplete is set.
        if (StaticVariables.totalCheckPoints == StaticVariables.pickedCheckPoints) {
			StaticVariables.levelComplete = true;
		}

		// onetime stops this block from repeating while levelComplete stays true. The failure
		// branch checks it too, so only the first of win or loss runs.
		if (StaticVariables.levelComplete && !StaticVariables.onetime) 
		{
            Debug.Log("one time wala check"+StaticVariables.onetime);

            audio.PlayOneShot(clapSound);
            // Making the bike kinematic stops physics from moving it any further.
            currentMotorBike.GetComponent<Rigidbody>().isKinematic = true;


            // Silence every active listener and source but audio, which plays the clap.
            // FindObjectsOfType skips inactive objects, so the audioSource entry activated after this
            // sweep is left alone.
            AudioListener[] allAudioListeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
            foreach (AudioListener aL in allAudioListeners)
            {
                if (aL.enabled)
                {
                    aL.enabled = false;
                }
            }

            AudioSource[] allAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource source in allAudios)
            {
                if (source.enabled && source != audio)
                {
                    source.enabled = false;
                }
            }

            Debug.Log("character id" + StaticVariables.CharachterId);
            audioSource[StaticVariables.CharachterId].SetActive(true);
            StaticVariables.onetime = true;

            LevelUnlock();
            controls.SetActive(false);
            meter.SetActive(false);
            powerBar.SetActive(false);
            // The bounty is added after LevelUnlock. Winning a level whose bounty is 200 raises
            // stored cash by 200.
            PlayerPrefs.SetInt(StaticVariables.Cash, PlayerPrefs.GetInt(StaticVariables.Cash) + LevelBounties[StaticVariables.levelId-1]);
            StartCoroutine(LevelCompleteSub());
        }

        if (StaticVariables.levelFailed && !StaticVariables.onetime)
        { 
            // onetime is set first, so later frames skip this branch while the coroutine runs.
            StaticVariables.onetime = true;
            currentMotorBike.GetComponent<Rigidbody>().isKinematic = true;
            controls.SetActive(false);
            meter.SetActive(false);
            powerBar.SetActive(false);
            StartCoroutine(gameOverSub());
        }

    }

    /// <summary>
    /// Shows the win screen from the starter camera for 6 scaled seconds with both cameras'
    /// listeners off. It then switches back to the main camera and opens the level complete screen.
    /// </summary>
    IEnumerator LevelCompleteSub()
    {
        arrow.SetActive(false);
        mainCamera.SetActive(false);
        starterCam.SetActive(true);
        winScreen.SetActive(true);
        mainCamera.GetComponent<AudioListener>().enabled = false;
        starterCam.GetComponent<AudioListener>().enabled = false;
        yield return new WaitForSeconds(6);
        starterCam.SetActive(false);
        mainCamera.SetActive(true);
        winScreen.SetActive(false);
        levelCompleteScreen.SetActive(true);

    }

    /// <summary>
    /// Does the same camera swap as LevelCompleteSub, with the loss screen and the failure sound,
    /// and ends on the game over screen.
    /// </summary>
    IEnumerator gameOverSub()
    {
        arrow.SetActive(false);
        mainCamera.SetActive(false);
        starterCam.SetActive(true);
        lostScreen.SetActive(true);
        mainCamera.GetComponent<AudioListener>().enabled = false;
        starterCam.GetComponent<AudioListener>().enabled = false;
        audio.PlayOneShot(GameFailedSound);
        yield return new WaitForSeconds(6);
        starterCam.SetActive(false);
        mainCamera.SetActive(true);
        lostScreen.SetActive(false);
        gameOverScreen.SetActive(true);
    }



    /// <summary>
    /// Both coroutines start together, so the count sounds play during the 4-second start screen.
    /// </summary>
    public void objectiveButton()
    {
        objectiveScreen.SetActive(false);
        StaticVariables.objective = true;
        mainCamera.SetActive(true);
        StartCoroutine(levelStartForCoroutine());
        StartCoroutine(startCountdownSound());
        
    }

	/// <summary>
	/// Plays the start sound four times, at 0, 1, 2 and 3 seconds.
	/// </summary>
	IEnumerator startCountdownSound() {
		audio.PlayOneShot (startGameSound);
		yield return new WaitForSeconds (1);
		audio.PlayOneShot (startGameSound);
		yield return new WaitForSeconds (1);
		audio.PlayOneShot (startGameSound);
		yield return new WaitForSeconds (1);
		audio.PlayOneShot (startGameSound);
	}

	/// <summary>
	/// RoundToInt shows 3 while the count is above about 2.5, then 2, then 1. For example, 2.7
	/// shows 3 and 1.2 shows 1. Below 1, about two seconds after the objective screen closes, the
	/// text becomes GO!!!.
	/// </summary>
	void counterTextStart()
    {
        if (startCounter >= 1)
        {
            counterText.text = Mathf.RoundToInt(startCounter).ToString();
            startCounter -= Time.deltaTime;
        }else
        {
            counterText.text = "GO!!!";
        }
    }

    /// <summary>
    /// The player bike gets control after 4 seconds, and the opponents 1.2 seconds later. The loop
    /// enables the same levelId opponents that Start placed.
    /// </summary>
    IEnumerator levelStartForCoroutine()
    {
        gamePlayStartScreen.SetActive(true);
        yield return new WaitForSeconds(4);
        gamePlayStartScreen.SetActive(false);
        controls.SetActive(true);
        meter.SetActive(true);
        powerBar.SetActive(true);
		currentMotorBike.GetComponent<BikeControl>().enabled = true;
		audio.PlayOneShot (clapSound);

		yield return new WaitForSeconds(1.2f);

		for (int i = 0; i < StaticVariables.levelId; i++)
		{
			opponentMotorBikes[i].GetComponent<BikeControl>().enabled = true;
			opponentMotorBikes[i].GetComponent<TrafficCarScript>().enabled = true;
		}
    }

    void activeControls()
    {

    }

	public void Restart(){
        AdNetwork.ShowChartBoost();
        SceneManager.LoadScene("GamePlay");
    }

    public void RestartPause()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("GamePlay");
    }

    public void home(){
        AdNetwork.ShowChartBoost();
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");

	}
    public void homepause()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");

    }
	/// <summary>
	/// Goes to character selection, whose Start resets CharachterId to 0.
	/// </summary>
	public void NextLevel(){
        AdNetwork.ShowChartBoost();
        Application.LoadLevel("CharachterSelection");
	}
    public void pause()
    {
        AdNetwork.ShowChartBoost();
        // A timeScale of 0 also stalls WaitForSeconds coroutines until resume sets it back to 1.
        // home, homepause and RestartPause restore it because it carries over scene loads.
        Time.timeScale = 0;
        controls.SetActive(false);
        meter.SetActive(false);
        powerBar.SetActive(false);
        pauseScreen.SetActive(true);

    }
    /// <summary>
    /// Undoes pause, restoring timeScale last.
    /// </summary>
    public void resume()
    {
        pauseScreen.SetActive(false);
        controls.SetActive(true);
        meter.SetActive(true);
        powerBar.SetActive(true);
        Time.timeScale = 1;

    }

    public void LevelUnlock()
    {
        // Advances only when the highest unlocked level is won, and never past 5. Stored 2 and
        // winning level 2 gives 3; winning level 1 leaves 2. An unset key counts as 1.
        if (StaticVariables.levelId == PlayerPrefs.GetInt(StaticVariables.LevelPrefs, 1)) {
            if (StaticVariables.levelId < 5) {
                PlayerPrefs.SetInt(StaticVariables.LevelPrefs, PlayerPrefs.GetInt(StaticVariables.LevelPrefs, 1) + 1);
            }
        }

    }


}
