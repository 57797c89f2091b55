/*
 * Runs one race scene. On Start it reads the saved level and car choices, spawns the player car
 * and MaxAICar AI cars at the level's spawn points, and registers them with RankManager. It then
 * runs a countdown coroutine that enables the driving buttons and lets every car move. During the
 * race other code calls StoreName and RankSetter, and GameOver pays money by finishing slot and
 * may unlock the next level, all kept in PlayerPrefs. Awake must run before any other code reads
 * GMInstance, and pause or game-over buttons pass integer codes that reload this scene or load
 * scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;


/// <summary>
/// Scene references for one level. CarInstaPoint needs at least MaxAICar + 1 entries, because the
/// player spawns at index MaxAICar.
/// </summary>
[System.Serializable]
public class LevelProperty
{
    public GameObject Level;
    public GameObject[] CarInstaPoint;
    /// <summary>
    /// LevelPath feeds the AI cars' MoveTo waypoints, while WrongWayPath goes to every car's
    /// CarsProperty.waypointContainer.
    /// </summary>
    public GameObject LevelPath; 
    public GameObject WrongWayPath;
}


public class GameManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; it holds the most recently awakened instance.
    /// </summary>
    public static GameManager GMInstance;
    public GameObject PauseMenu;
    public GameObject LoadingScreen;
    public GameObject GameOverMenu;
    public GameObject pauseButton;
    public GameObject controlButton;
    public int currentMoney;
    public int WonMoney;
    public GameObject CurrentPlayer;
    public GameObject[] Aicars;
    public GameObject WrongWayIndicator;
    public Image[] countDownImage;
    public Sprite[] countDownSymbol; 
    public int MaxAICar;
    public Text RankText;
    /// <summary>
    /// Filled in order by StoreName, with Counter holding how many slots are used.
    /// </summary>
    public Text[] NameText;
    public Text SpeedDisplay;
    public int Counter = 0;
    public string[] AICarName;
    public bool IsStart = false;
    public AudioSource BG;
    public AudioSource SFX;
    public GameObject RankHeader;
    public GameObject Cam;
    public bool Isup;
    public float R;
    public float F;
    public GameObject GasB;
    public GameObject BreakB;
    public GameObject LeftB;
    public GameObject RightB;

    public bool StartCount = false;
    [Header("====Int====")]
    public int IsNext = 0;
    public GameObject Spark;
    public bool IsPlayerComplete = false;
    public GameObject SD;
    public GameObject SI;

    /// <summary>
    /// CarNumber of each car already chosen. Slot 0 is the player, and slot i + 1 belongs to AI car
    /// i. It is sized MaxAICar + 1 in Start.
    /// </summary>
    public int[] instancess;
    /// <summary>
    /// Shared scratch value: PickAICar writes it and the spawn loop reads it right after.
    /// </summary>
    int aiCarIndex;
    public bool present = false;


    /// <summary>
    /// Once Counter reaches NameText.Length, further calls are ignored rather than overflowing. For
    /// example, with four slots a fifth call does nothing. GameOver later reads Counter to pick the
    /// reward.
    /// </summary>
    public void StoreName(string name)
    {
        if (Counter != NameText.Length)
        {
            NameText[Counter].text = name;
            Counter++;
        }
    }

    void Awake()
    {
        GMInstance = this;
        // PlayerPrefs.GetInt returns 0 for a missing key, so music stays muted unless "music" was
        // saved as 1. The same applies to "sfx" below.
        if (PlayerPrefs.GetInt("music") == 1)
        {
            BG.mute = false;
        }

        else
        {
            BG.mute = true;
        }

        if (PlayerPrefs.GetInt("sfx") == 1)
        {
            SFX.mute = false;
        }

        else
        {
            SFX.mute = true;
        }

        // Driving buttons stay hidden until CountDown finishes.
        GasB.SetActive(false);
        BreakB.SetActive(false);
        LeftB.SetActive(false);
        RightB.SetActive(false);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    /// <summary>
    /// Shows three sprites at 0.8 s intervals, waits 1 s more, then hides them, so controls unlock
    /// about 3.4 s after Start.
    /// </summary>
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(0.8f);
        countDownImage[0].sprite = countDownSymbol[0];
        yield return new WaitForSeconds(0.8f);
        countDownImage[2].sprite = countDownSymbol[1];
        yield return new WaitForSeconds(0.8f);
        countDownImage[1].sprite = countDownSymbol[2];
        yield return new WaitForSeconds(1f);
        countDownImage[1].enabled = false;
        countDownImage[0].enabled = false;
        countDownImage[2].enabled = false;
        pauseButton.SetActive(true);
        // Cars only respond once Starts is true. The AI cars get the same flag in the loop below.
        CurrentPlayer.GetComponent<CarsProperty>().Starts = true;
        GasB.SetActive(true);
        BreakB.SetActive(true);
        LeftB.SetActive(true);
        RightB.SetActive(true);
        // When FirstLaunch is 1, child 1 of each button is shown for two seconds as a hint.
        // Writing 2 afterwards skips this on later races. SI and SD stay active in this branch.
        if (PlayerPrefs.GetInt("FirstLaunch") == 1)
        {
            GasB.transform.GetChild(1).gameObject.SetActive(true);
            BreakB.transform.GetChild(1).gameObject.SetActive(true);
            LeftB.transform.GetChild(1).gameObject.SetActive(true);
            RightB.transform.GetChild(1).gameObject.SetActive(true);
            SI.SetActive(true);
            SD.SetActive(true);
            yield return new WaitForSeconds(2);
            GasB.transform.GetChild(1).gameObject.SetActive(false);
            BreakB.transform.GetChild(1).gameObject.SetActive(false);
            LeftB.transform.GetChild(1).gameObject.SetActive(false);
            RightB.transform.GetChild(1).gameObject.SetActive(false);
            PlayerPrefs.SetInt("FirstLaunch", 2);
        }

        else
        {
            SI.SetActive(false);
            SD.SetActive(false);
            GasB.transform.GetChild(1).gameObject.SetActive(false);
            BreakB.transform.GetChild(1).gameObject.SetActive(false);
            LeftB.transform.GetChild(1).gameObject.SetActive(false);
            RightB.transform.GetChild(1).gameObject.SetActive(false);
        }

        // MoveTo was disabled while spawning, so AI cars only begin driving here.
        for (int i = 0; i < Aicars.Length; i++)
        {
            Aicars[i].GetComponent<MoveTo>().enabled = true;
            Aicars[i].GetComponent<CarsProperty>().Starts = true;
        }
        IsStart = true;
        StartCoroutine(ClearLog());
    }

    /// <summary>
    /// Restarts itself every 10 seconds for as long as this object runs coroutines.
    /// </summary>
    IEnumerator ClearLog()
    {
        Debug.ClearDeveloperConsole();
        yield return new WaitForSeconds(10);
        StartCoroutine(ClearLog());
    }

    void InstantiateCars()
    {
        // RankManager's indexnumber holds AI cars at 0 to MaxAICar − 1 and the player at MaxAICar,
        // hence the extra slot.
        Aicars = new GameObject[MaxAICar];
        RankManager.RMInstance.indexnumber = new GameObject[MaxAICar + 1];
        RankManager.RMInstance.currentWaypoints = new int[MaxAICar];
        // The player takes the last spawn point. For example, with MaxAICar 3 it uses point 3 and
        // the AI cars use points 0, 1 and 2.
        CurrentPlayer = Instantiate(CarManager.Instance.CarPropertys[PlayerPrefs.GetInt("Car")].Car, 
                              LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[MaxAICar].transform.position,                              LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[MaxAICar].transform.rotation);
        
        instancess[0] = CarManager.Instance.CarPropertys[PlayerPrefs.GetInt("Car")].CarNumber;
        RankManager.RMInstance.indexnumber[MaxAICar] = CurrentPlayer;
        CurrentPlayer.name = "Player";
        CurrentPlayer.GetComponent<CarsProperty>().AICar = false;
        CurrentPlayer.GetComponent<CarsProperty>().CarIndex = MaxAICar;
        CurrentPlayer.GetComponent<CarsProperty>().CarName = CurrentPlayer.name;
        CurrentPlayer.GetComponent<CarsProperty>().waypointContainer = LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].WrongWayPath;
        CurrentPlayer.GetComponent<CarsProperty>().GetWaypoints();
        // The camera is the first child of the car's first child.
        Cam = CurrentPlayer.transform.GetChild(0).GetChild(0).gameObject;

        for (int i = 0; i < MaxAICar; i++)
        {
            // StartCoroutine runs PickAICar up to its first yield at once, so aiCarIndex is
            // already set when the next line spawns from it. Passing i + 1 makes the duplicate
            // check cover the player and all earlier AI cars.
            StartCoroutine(PickAICar(i+1));
            Aicars[i] = Instantiate(CarManager.Instance.AICarProperty[aiCarIndex].Car,LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[i].transform.position,LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[i].transform.rotation);
            RankManager.RMInstance.indexnumber[i] = Aicars[i];
            Aicars[i].name = CarManager.Instance.AICarProperty[aiCarIndex].CarName;
            Aicars[i].GetComponent<CarsProperty>().AICar = true;
            Aicars[i].GetComponent<CarsProperty>().CarIndex = i;
            Aicars[i].GetComponent<CarsProperty>().CarName = CarManager.Instance.AICarProperty[aiCarIndex].CarName;
            Aicars[i].GetComponent<CarsProperty>().waypointContainer = LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].WrongWayPath;
            Aicars[i].GetComponent<MoveTo>().waypointContainer = LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].LevelPath;
            // AI speed is looked up per level index.
            Aicars[i].GetComponent<MoveTo>().agent.speed = CarManager.Instance.AICarProperty[aiCarIndex].Speed[PlayerPrefs.GetInt("Level")];
            IsStart = false;
            // Disabled until CountDown enables it.
            Aicars[i].GetComponent<MoveTo>().enabled = false;
            Aicars[i].GetComponent<CarsProperty>().GetWaypoints();
        }
        
        
        // Called only after every indexnumber slot is filled.
        RankManager.RMInstance.Setup();
    }

    /// <summary>
    /// Draws a random AI car index and scans instancess[0..i−1] for a value equal to aiCarIndex +
    /// 1. On a match it restarts itself with the same i, which overwrites aiCarIndex. Otherwise it
    /// stores that car's CarNumber at instancess[i]. For example, with i = 2, instancess {5, 3} and
    /// a draw of 2, the value 3 is present, so it draws again.
    /// </summary>
    IEnumerator PickAICar(int i)
    {
        present = false;
        aiCarIndex = UnityEngine.Random.Range(0, CarManager.Instance.AICarProperty.Length);
        for (int k = 0; k < i; k++)
        {
            if (instancess[k] == (aiCarIndex + 1))
            {
                present = true;
                break;
            }
        }
        if (present)
        {
            StartCoroutine(PickAICar(i));
        }

        else
        {

            instancess[i] = CarManager.Instance.AICarProperty[aiCarIndex].CarNumber;
            present = false;

        }
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// instancess must exist before InstantiateCars. CountDown starts first, but its opening 0.8 s
    /// wait means CurrentPlayer is set before it is used.
    /// </summary>
    void Start ()
    {
        instancess = new int[MaxAICar + 1];
        LevelManager.LMinstance.LevelSetup();
        pauseButton.SetActive(false);
        StartCoroutine(CountDown());
        currentMoney = PlayerPrefs.GetInt("Money");
        PauseMenu.SetActive(false);
        LoadingScreen.SetActive(false);
        GameOverMenu.SetActive(false);
        InstantiateCars();
        // Needs CurrentPlayer, so it must follow InstantiateCars.
        CurrentPlayer.GetComponent<CarsProperty>().CamStart();
    }

    /// <summary>
    /// Code 1 pauses (timeScale 0), 2 resumes, 3 reloads this scene, and 4 loads scene 0 with
    /// IsNext 0. Any other code does nothing. timeScale is reset to 1 before loading because it
    /// persists across scene loads.
    /// </summary>
    public void PauseMenuControlling(int i)
    {
        switch (i)
        {
            case 1:
                PauseMenu.SetActive(true);
                pauseButton.SetActive(false);
                Time.timeScale = 0;
                break;
            case 2:
                pauseButton.SetActive(true);
                PauseMenu.SetActive(false);
                Time.timeScale = 1;
                break;
            case 3:
                Time.timeScale = 1;
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(Application.loadedLevel);
                break;
            case 4:
                IsNext = 0;
                PlayerPrefs.SetInt("IsNext", IsNext);
                Time.timeScale = 1;
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(0);
                break;
        }
    }

    /// <summary>
    /// Saves IsNext as 1 and loads scene 0 synchronously.
    /// </summary>
    public void NewLevel()
    {
        Time.timeScale = 1;
        IsNext = 1;
        PlayerPrefs.SetInt("IsNext", IsNext);
        Application.LoadLevel(0);
    }

    /// <summary>
    /// The payout follows Counter. Slot 1 gives 10000 and slot 2 gives 5000. Slots 3 to 5 only show
    /// a badge, leaving WonMoney at whatever it already holds. Each case shows the matching child
    /// under the player's first child.
    /// </summary>
    public void GameOver(int rank)
    {
        RankHeader.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        GasB.SetActive(false);
        BreakB.SetActive(false);
        LeftB.SetActive(false);
        RightB.SetActive(false);
        GameOverMenu.SetActive(true);
        switch (Counter)
        {
            case 1:
                WonMoney = 10000;
                CurrentPlayer.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                int unlocked = PlayerPrefs.GetInt("Unlock");
                // Unlocks only when the current level is the newest unlocked one and Unlock is not
                // 12. For example, Level 4 with Unlock 5 becomes Unlock 6.
                if (unlocked != 12 && PlayerPrefs.GetInt("Level") + 1 == unlocked)
                {
                    unlocked++;
                    PlayerPrefs.SetInt("Unlock", unlocked);
                }
                break;
            case 2:
                WonMoney = 5000;
                CurrentPlayer.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                break;
            case 3:
                CurrentPlayer.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                break;
            case 4:
                CurrentPlayer.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                break;
            case 5:
                CurrentPlayer.transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
                break;
                
        }
        // Stored immediately, so the reward survives quitting from the game-over screen.
        currentMoney += WonMoney;
        PlayerPrefs.SetInt("Money", currentMoney);
    }


    /// <summary>
    /// Code 1 reloads this scene. Code 2 returns to scene 0 with IsNext 0 and saves money again.
    /// </summary>
    public void GameOverButton(int i)
    {
        switch (i)
        {
            case 1:
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(Application.loadedLevel);
                break;
            case 2:
                IsNext = 0;
                PlayerPrefs.SetInt("IsNext", IsNext);
                PlayerPrefs.SetInt("Money", currentMoney);
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(0);
                break;
        }
    }
    
    /// <summary>
    /// With i = 2 and MaxAICar 3 this shows "2/4". It is skipped if RankText is unassigned.
    /// </summary>
    public void RankSetter(int i)
    {
        if (RankText)
        {
            RankText.text = i.ToString() + "/" + (MaxAICar+1).ToString();
        }
    }

    /// <summary>
    /// Clears IsNext so that a fresh launch does not see the value NewLevel saved.
    /// </summary>
    void OnApplicationQuit()
    {
        IsNext = 0;
        PlayerPrefs.SetInt("IsNext", IsNext);
    }

}
