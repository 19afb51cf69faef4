/*
 * Runs one level, keeping it in step with the shared Communicator through gameState: 1 means
 * paused, 4 means complete, 5 means failed. Start resets the per-level flags and records the scene
 * index in PlayerPrefs, and it may open a paused instruction screen. Each Update reveals the safe
 * house once enough enemies are killed and sets the time scale from gameState. It then refreshes
 * score and clock, and enters the first matching end branch: complete, failed, or countdown
 * expired. Each end branch saves the score to "Ranks" and shows an ad just once, guarded by
 * rankSaveState and gameStatus. Button handlers change gameState or load scenes, and ad calls go
 * by SendMessage to an object tagged "adsObject".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    Communicator stats;

    public GameObject controlsCanvas;
    public GameObject secondaryCanvas;
    public GameObject MissionFailedText;
    public GameObject missionCompletedText;
    public GameObject music;
    public GameObject NextlevelButton;
    public GameObject damage_1;
    public Text timeElapsed;
    public Text missionEndTime;
    public GameObject missionStars3;
    public GameObject missionStars2;
    public GameObject missionStars1;
    public GameObject missionStars0;
    public float timeCount;
    public float timeCountMisionComplished;
    public float startTime;
    public bool missionFail;
    public GameObject SafeHouse;
    public int requiredEnemy;
    public GameObject chawal;
    public Text timeRunning;
    public GameObject pauseMenu;
    public GameObject PauseButton;
    public GameObject admobObject;

    public bool gameStatus;

    public AudioClip MissionCompleteSound;
    public bool playerTrigger;

    public Text killedEnemy_stats;
    public Text totalEnemyKiledInGame;

    public static int Score;
    public Text ScoreText;
    public Text ScoreinGame;
    public int baseScore;
    public int rankSaveState;
    public GameObject InstructionScreen;
    public GameObject InstrEXit;

    /// <summary>
    /// timeLimit drives only the on-screen clock, together with startTime, while missiontime counts
    /// down and decides stars and timeout; with startTime at 0 both reach zero together.
    /// </summary>
    private float timeLimit = 360; // 360secs = 6 mints
    private float missiontime = 360; //360 secs = 6 mints

     // ==========================  Health Power bar =========================
    public GameObject HealthBar1;
    public GameObject HealthBar2;
    public GameObject HealthBar3;
    public GameObject HealthBar4;
    public GameObject HealthBar5;
    public GameObject HealthBar6;

    // Use this for initialization
    void Start()
    {

         chawal.SetActive(true);
         //=======  AUDIO MISSION SOUND ==========
         AudioSource audioSource = GetComponent<AudioSource>();    //=========== AUDIO MISSION SOUND ============
         // 1 means the score has not yet been written to "Ranks"; end branches set 2 so the write
         // happens once, even though they rerun every frame.
         rankSaveState = 1;
        gameStatus = true;
        stats = Communicator.GetInstance();
        if (admobObject == null)
        {
            admobObject = GameObject.FindGameObjectWithTag("adsObject");

        }
        PlayerPrefs.SetInt("lastloadedLevel", Application.loadedLevel);
        PlayerPrefs.Save();
        SafeHouse.SetActive(false);
        PlayerPrefs.SetInt("last", Application.loadedLevel);
        PlayerPrefs.Save();
        controlsCanvas.SetActive(true);
        music = GameObject.Find("Music");
        stats.gameState = 0;
        Time.timeScale = 1;
        missionFail = false;
        // A saved "Ranks" value wins; if the key is missing, the static Score carries over from
        // the earlier scene. PrintScore adds kills on top, so the score builds up across levels.
        baseScore = PlayerPrefs.GetInt("Ranks", Score);

        stats.missioncomplete = false;


        // Update keeps Time.timeScale at 0 while gameState is 1, so the level stays frozen until
        // instruct() sets gameState back to 0.
        if(stats.InstructionScrn == true)
        {
            Time.timeScale = 0;
            stats.gameState = 1;
            InstructionScreen.SetActive(true);
            InstrEXit.SetActive(true);

        }
    }

    // Update is called once per frame
    void Update()
    {

        // EnemyKilled is a static count on EnemySpawner; nothing here turns the safe house off
        // again once the count is reached.
        if(EnemySpawner.EnemyKilled >= requiredEnemy)
        {
            SafeHouse.SetActive(true);
        }

        //If the admob object is not there , we need to find it and cache a new interstitial
        if (admobObject == null)
        {
            // The lookup is retried every frame while the object is missing, and interstitials are
            // cached as soon as it turns up.
            admobObject = GameObject.FindGameObjectWithTag("adsObject");
            if (admobObject != null)
            {
                CacheAllAds();
            }
        }

        //Stop the time if the game is paused
        if (stats.gameState == 1)
        {
            // This runs every frame, so gameState is the real pause switch: a time scale set
            // elsewhere is overwritten on the next frame unless gameState agrees.
            chawal.SetActive(false);
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            chawal.SetActive(true);
        }



        PrintScore();     // prints the total score 10 text
        // Time.deltaTime is scaled by Time.timeScale, so the countdown halts while the pause
        // branch holds the scale at 0.
        missiontime -= Time.deltaTime;  // decreases the time in time scale
        CalculateAndPrintTime();   //  calculates the time, prints the time

        //=== MISSION COMPLETE ======================
        
        if (stats.missioncomplete == true)
        {
            HealthBar1.SetActive(false);
            HealthBar2.SetActive(false);
            HealthBar3.SetActive(false);
            HealthBar4.SetActive(false);
            HealthBar5.SetActive(false);
            HealthBar6.SetActive(false);



            GameEndGuiActive();
            // State 4 also makes DeathScript hide its power bars.
            stats.gameState = 4;
            //============================ SET YOUR LEVEL =====================
            if (PlayerPrefs.GetInt("CompletedLevels") < Application.loadedLevel + 1)
            {
                PlayerPrefs.SetInt("CompletedLevels", Application.loadedLevel + 1);
            }
            PlayerPrefs.Save();

            //======== Anim to stiff
            chawal.SetActive(false);

            Time.timeScale = 0;

            //=========== STORE THE RANK PLAYER DURING THE GAMEPLAY ======

            if (rankSaveState == 1)
            {
                PlayerPrefs.SetInt("Ranks", Score);

                PlayerPrefs.Save();
                rankSaveState = 2;
            }

            playerTrigger = false;
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            NextlevelButton.SetActive(true);

            missionCompletedText.SetActive(true);

            // gameStatus makes the ad show on the first frame of this branch only, not on every
            // frame afterwards.
            if (gameStatus == true)
            {
                ShowLevelCompleteAd();
                gameStatus = false;
            }

        }
        else if (stats.gameState == 5)    //  there is two methods to check for mission fail...
        {
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            MissionFailedText.SetActive(true);
            missionFail = false;

            HealthBar1.SetActive(false);
            HealthBar2.SetActive(false);
            HealthBar3.SetActive(false);
            HealthBar4.SetActive(false);
            HealthBar5.SetActive(false);
            HealthBar6.SetActive(false);
            //========================== Anim to stiff
            chawal.SetActive(false);

            if (rankSaveState == 1)
            {
                PlayerPrefs.SetInt("Ranks", Score);

                PlayerPrefs.Save();
                rankSaveState = 2;
            }



            missionStars0.gameObject.SetActive(true);

            if (gameStatus == true)
            {
                ShowLevelFailedAd();
                gameStatus = false;
            }

        }
        else if (missiontime <= 0.0F)
        {
            Time.timeScale = 0;
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);

            chawal.SetActive(false);
            HealthBar1.SetActive(false);
            HealthBar2.SetActive(false);
            HealthBar3.SetActive(false);
            HealthBar4.SetActive(false);
            HealthBar5.SetActive(false);
            HealthBar6.SetActive(false);

            if (rankSaveState == 1)
            {
                PlayerPrefs.SetInt("Ranks", Score);
                PlayerPrefs.Save();
                rankSaveState = 2;
            }


            MissionFailedText.SetActive(true);

            missionStars0.gameObject.SetActive(true);
            missionFail = false;
            if (gameStatus == true)
            {
                ShowLevelFailedAd();
                gameStatus = false;
            }

        }

    }

    public void CalculateAndPrintTime()
    {
        // Counts down from level load, not from missiontime. With startTime 0 and 235.4 seconds
        // gone, 124.6 remain, which gives FloorToInt(2.08)=2 and Round(4.6)=5, shown as "Time : 2
        // : 5" with seconds not zero-padded.
        timeElapsed.text = "Time : " + Mathf.FloorToInt((timeLimit + startTime - Time.timeSinceLevelLoad) / 60) + " : " + Mathf.Round((timeLimit + startTime - Time.timeSinceLevelLoad) % 60);

    }


    public void GameEndGuiActive()
    {

        // Copies whatever clock text the last CalculateAndPrintTime call wrote.
        missionEndTime.text = timeElapsed.text;
        missionEndTime.gameObject.SetActive(true);

        // 210 or more left gives three stars, under 210 two, under 60 one.
        if (missiontime >= 210)
        {
            missionStars3.gameObject.SetActive(true);
            missionStars2.gameObject.SetActive(false);
            missionStars1.gameObject.SetActive(false);
            missionStars0.gameObject.SetActive(false);
        }
        else if (missiontime < 210)
        {
            missionStars3.gameObject.SetActive(false);
            missionStars2.gameObject.SetActive(true);
            missionStars1.gameObject.SetActive(false);
            missionStars0.gameObject.SetActive(false);
        }
        // This separate check overrides the chain above: with 45 seconds left, that chain picks
        // two stars and this one switches to one.
        if (missiontime < 60)
        {
            missionStars3.gameObject.SetActive(false);
            missionStars2.gameObject.SetActive(false);
            missionStars1.gameObject.SetActive(true);
            missionStars0.gameObject.SetActive(false);
        }
        else if (Time.timeSinceLevelLoad <= 0)
        {
            missionStars3.gameObject.SetActive(false);
            missionStars2.gameObject.SetActive(false);
            missionStars1.gameObject.SetActive(false);
            missionStars0.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Closes the instruction screen; with gameState back at 0, Update keeps the time scale at 1.
    /// </summary>
    public void instruct()
    {
        InstructionScreen.SetActive(false);
        InstrEXit.SetActive(false);
        Time.timeScale = 1;
        stats.gameState = 0;

    }

    public void MainMenu()
    {
        // The next GetInstance call in the loaded scene builds a fresh Communicator with default
        // fields, so per-level flags such as missioncomplete start over.
        stats.DestroyInstance();
        stats.gameState = 0;
        Time.timeScale = 1;
        // Loads scene index 1, the same scene BootStrapScript opens after its setup.
        Application.LoadLevel(1);
    }

    public void MainMenuPressed()
    {
        stats.DestroyInstance();
        Time.timeScale = 1;
        stats.gameState = 0;
        Application.LoadLevel(1);
    }

    public void RestartPressed()
    {

        stats.DestroyInstance();
        stats.gameState = 0;
        Application.LoadLevel(Application.loadedLevel);
        PauseButton.SetActive(true);
        secondaryCanvas.SetActive(false);
        NextlevelButton.SetActive(false);
        missionCompletedText.SetActive(false);
    }

    public void NextLevelPressed()
    {
        stats.DestroyInstance();
        stats.gameState = 0;
        // Loads the next scene by build index.
        Application.LoadLevel(Application.loadedLevel + 1);
    }


    /// <summary>
    /// Update then sees gameState 1, so it holds the time scale at 0 and hides chawal.
    /// </summary>
    public void Pause()
    {
        if (admobObject != null)
        {
            admobObject.SendMessage("ShowAdmobInterstitial");
        }
        stats.gameState = 1;
        pauseMenu.SetActive(true);
     
        PauseButton.SetActive(false);
    }

    /// <summary>
    /// The next Update sees gameState 0 and restores the time scale to 1.
    /// </summary>
    public void Resume()
    {
        stats.gameState = 0;
        pauseMenu.SetActive(false);
     
        PauseButton.SetActive(true);
    }

    /// <summary>
    /// When the object is missing, this call only looks it up and caches nothing; Update's own
    /// lookup handles caching once the object is found.
    /// </summary>
    public void CacheAllAds()
    {
        if (admobObject != null)
        {
            admobObject.SendMessage("CacheInterstitialNew");
        }
        else
        {
            admobObject = GameObject.FindGameObjectWithTag("adsObject");
        }

    }

    /// <summary>
    /// When the object is missing, no ad is shown and only the reference is refreshed. Callers have
    /// already cleared gameStatus by then.
    /// </summary>
    public void ShowLevelCompleteAd()
    {
        if (admobObject != null)
        {
            admobObject.SendMessage("ShowAdsLevelComplete");
        }
        else
        {
            admobObject = GameObject.FindGameObjectWithTag("adsObject");
        }

    }

    public void ShowLevelFailedAd()
    {

        if (admobObject != null)
        {
            admobObject.SendMessage("ShowAdsGameOver");
        }
        else
        {
            admobObject = GameObject.FindGameObjectWithTag("adsObject");
        }
    }


     void PrintScore()
     {
        // Worked out again each frame from baseScore rather than added up: baseScore 1000 with 3
        // kills gives 1600.
        Score = baseScore +(EnemySpawner.EnemyKilled * 200);     // each enemy killed gives 200 score
        killedEnemy_stats.text = EnemySpawner.EnemyKilled.ToString();  // tells how many enemy were killed during the game
        totalEnemyKiledInGame.text = EnemySpawner.EnemyKilled.ToString();  // tells how many enemy were killed during the game
        ScoreText.text = Score.ToString();					//prinst the total score on the game end screen
        ScoreinGame.text = Score.ToString();		       // prints the score but it is inside the game on upper right display	

    }

}
