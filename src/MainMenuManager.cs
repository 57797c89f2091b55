/*
 * Drives the main menu scene: it shows one panel at a time, restores and saves progress in
 * PlayerPrefs, lets the player browse, buy and pick cars, and starts a level. Start calls
 * StartUpSetting, which seeds default progress on first launch, applies saved audio settings and
 * level locks, shows the saved car and opens either the main or the level panel. UI buttons call
 * MainMenuButton, SettingMenuButton, CarsMenu and LevelButton with integer codes. A purchase is
 * split in two: CarsMenu code 4 raises IsPurchase and Ok completes it. LevelButton stores the
 * chosen level under the "Level" key that LevelManager.LevelSetup reads, then loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{

    /// <summary>
    /// Static handle set in Awake.
    /// </summary>
    public static MainMenuManager MMInstance;

    public GameObject[] MenuCars;
    public GameObject[] PrefabCars;
    /// <summary>
    /// One flag per car, parallel to MenuCars: 1 means owned and 0 means not owned; saved as an
    /// array under "purchasedCar" through PlayerPrefsX.
    /// </summary>
    public int[] PurchasedCar;
    /// <summary>
    /// Index of the car on show into MenuCars, carPrice and PurchasedCar; it is written to the
    /// "Car" key only when a level is launched.
    /// </summary>
    public int currentcar;
    public Text MoneyText;
    public int Money;
    public GameObject SettingMenu;
    public GameObject LevelMenu;
    public GameObject CarMenu;
    public GameObject GarageMenu;
    public GameObject MainMenu;
    public GameObject LoadingMenu;
    public GameObject ErrorDialog;
    public Text ErrorMessage;
    public Toggle Music;
    public Toggle SFX;
    public AudioSource MusicAS;
    public AudioSource SFXAS;
    public GameObject CarLockImage;
    public GameObject PurchaseButton;
    /// <summary>
    /// Price per car, parallel to MenuCars; shown in CarPrice and checked against Money before a
    /// purchase.
    /// </summary>
    public int[] carPrice;
    public Text CarPrice;
    /// <summary>
    /// An active lock object marks its level as locked; LevelButton tests it by the same index it
    /// stores as the level.
    /// </summary>
    public GameObject[] LevelLock;
    /// <summary>
    /// Number of levels unlocked, counted from the start of LevelLock; set to 1 on first launch.
    /// </summary>
    public int UnlockedLevel;
    /// <summary>
    /// When true, locked cars and levels can be used anyway instead of raising the error dialog.
    /// </summary>
    public bool Testing;
    public GameObject Cam;
    /// <summary>
    /// Copy of the "IsNext" key; a value of 1 makes startup open the level panel instead of the
    /// main panel.
    /// </summary>
    public int b;
    public bool Isselect;
    public bool IsNorm;
    /// <summary>
    /// Raised when the purchase confirmation is shown; Ok spends money only while it is true.
    /// </summary>
    public bool IsPurchase;
    /// <summary>
    /// True while the car browser is open.
    /// </summary>
    public bool carBool;
    /// <summary>
    /// Last browsing direction in CarsMenu: true after next, false after previous.
    /// </summary>
    public bool L;
    public GameObject[] Campos;
    public GameObject FrontCam;
    public GameObject FrontChar;


    // Use this for initialization
    private void Awake()
    {
        MMInstance = this;
        // Keeps the device screen from sleeping while this scene runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }
    void Start()
    {
        StartUpSetting();
    }

    public void StartUpSetting()
    {


        // player prefs init for first launch
        if (PlayerPrefs.GetInt("FirstLaunch") == 0)
        {
            PurchasedCar = new int[MenuCars.Length];
            for (int i = 0; i < MenuCars.Length; i++)
            {
                PurchasedCar[i] = 0;
            }
            PurchasedCar[0] = 1;
            PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);
            currentcar = 0;
            Money = 0;
            PlayerPrefs.SetInt("Money", Money);
            UnlockedLevel = 1;
            PlayerPrefs.SetInt("Unlock", UnlockedLevel);

            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("sfx", 1);
            PlayerPrefs.SetInt("FirstLaunch", 1);
        }
        //Settings
        CarLockImage.SetActive(false);
        if (PlayerPrefs.GetInt("music") == 0)
        {
            Music.isOn = false;
            MusicAS.mute = true;
        }
        else
        {
            Music.isOn = true;
            MusicAS.mute = false;
        }

        if (PlayerPrefs.GetInt("sfx") == 0)
        {
            SFX.isOn = false;
            SFXAS.mute = true;
        }
        else
        {
            SFX.isOn = true;
            SFXAS.mute = false;
        }

        CarMenu.SetActive(false);
        SettingMenu.SetActive(false);
        MainMenu.SetActive(true);
        LevelMenu.SetActive(false);
        LoadingMenu.SetActive(false);
        ErrorDialog.SetActive(false);

        UnlockedLevel = PlayerPrefs.GetInt("Unlock");
        // All locks are shown first, and then the first UnlockedLevel of them are hidden; for
        // example, Unlock = 3 leaves levels 0 to 2 open. An UnlockedLevel larger than LevelLock
        // throws.
        for (int i = 0; i < LevelLock.Length; i++)
        {
            LevelLock[i].SetActive(true);
        }

        for (int i = 0; i < UnlockedLevel; i++)
        {
            LevelLock[i].SetActive(false);
        }

        currentcar = PlayerPrefs.GetInt("Car");


        // Only the saved car stays visible; the saved index must lie within MenuCars.
        for (int i = 0; i < MenuCars.Length; i++)
        {
            MenuCars[i].SetActive(false);

        }
        MenuCars[currentcar].SetActive(true);

        PurchasedCar = new int[MenuCars.Length];
        // The stored array replaces the one just allocated, so its length is that of the saved
        // data and not necessarily that of MenuCars.
        PurchasedCar = PlayerPrefsX.GetIntArray("purchasedCar");
        Money = PlayerPrefs.GetInt("Money");
        MoneyText.text = Money.ToString();
        b = PlayerPrefs.GetInt("IsNext");
        // A value of 1 skips the main panel and opens level selection directly.
        if (b == 1)
        {
            MainMenu.gameObject.SetActive(false);
            LevelMenu.gameObject.SetActive(true);
        }
        else
        {
            MainMenu.gameObject.SetActive(true);
            LevelMenu.gameObject.SetActive(false);
        }
    }

    public void SetColor(Image swatch)
    {
        // Writes to the shared material of the car's first child, so every renderer using that
        // material changes as well. The colour is not saved to PlayerPrefs.
        MenuCars[currentcar].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = swatch.color;
    }



    /// <summary>
    /// Codes: 1 opens the level panel, 2 the garage, 3 the car browser, and 4 settings over the
    /// main panel, which stays visible; other values do nothing.
    /// </summary>
    public void MainMenuButton(int i)
    {
        switch (i)
        {
            case 1:
                LevelMenu.SetActive(true);
                MainMenu.SetActive(false);
                break;
            case 2:
                MainMenu.SetActive(false);
                GarageMenu.SetActive(true);
                break;
            case 3:
                carBool = true;
                MenuCars[currentcar].SetActive(true);
                MainMenu.SetActive(false);
                CarMenu.SetActive(true);
                break;
            case 4:
                SettingMenu.SetActive(true);
                break;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Code 1 closes settings and saves both toggles. Codes 2 and 3 apply the music or sound toggle
    /// to its AudioSource at once without saving, so those changes persist only if code 1 follows.
    /// </summary>
    public void SettingMenuButton(int i)
    {
        switch (i)
        {
            case 1:
                SettingMenu.SetActive(false);
                if (Music.isOn)
                {
                    PlayerPrefs.SetInt("music", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("music", 0);
                }

                if (SFX.isOn)
                {
                    PlayerPrefs.SetInt("sfx", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("sfx", 0);
                }
                break;
            case 2:
                if (Music.isOn)
                {
                    MusicAS.mute = false;
                }
                else
                {
                    MusicAS.mute = true;
                }
                break;
            case 3:
                if (SFX.isOn)
                {
                    SFXAS.mute = false;
                }
                else
                {
                    SFXAS.mute = true;
                }
                break;
        }
    }



    public void CarsMenu(int i)
    {
        switch (i)
        {
            // Next car, wrapping from the last back to 0; with four cars, index 3 goes to 0. Price
            // text, lock image and purchase button are refreshed for the new car, so carPrice and
            // PurchasedCar must be at least as long as MenuCars.
            case 1:

                if (currentcar == MenuCars.Length - 1)
                {
                    L = true;
                    MenuCars[currentcar].SetActive(false);
                    currentcar = 0;
                    MenuCars[currentcar].SetActive(true);
                    CarPrice.text = "$" + carPrice[currentcar].ToString();

                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        CarLockImage.SetActive(false);
                        PurchaseButton.SetActive(false);

                    }

                }
                else
                {
                    L = true;
                    MenuCars[currentcar].SetActive(false);
                    currentcar++;
                    MenuCars[currentcar].SetActive(true);
                    CarPrice.text = "$" + carPrice[currentcar].ToString();

                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        CarLockImage.SetActive(false);
                        PurchaseButton.SetActive(false);
                    }

                }
                break;
            // Previous car, wrapping from 0 to the last index, with the same refresh as code 1.
            case 2:

                if (currentcar == 0)
                {
                    L = false;
                    MenuCars[currentcar].SetActive(false);
                    currentcar = MenuCars.Length - 1;
                    MenuCars[currentcar].SetActive(true);
                    CarPrice.text = "$" + carPrice[currentcar].ToString();
                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);

                    }
                    else
                    {
                        PurchaseButton.SetActive(false);
                        CarLockImage.SetActive(false);

                    }
                }
                else
                {
                    L = false;
                    MenuCars[currentcar].SetActive(false);
                    currentcar--;
                    MenuCars[currentcar].SetActive(true);
                    CarPrice.text = "$" + carPrice[currentcar].ToString();
                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        PurchaseButton.SetActive(false);
                        CarLockImage.SetActive(false);

                    }
                }
                break;
            // Back to the main panel. A locked car is refused with the error dialog unless Testing
            // is on.
            case 3:
                if (CarLockImage.activeSelf)
                {
                    if (Testing)
                    {
                        CarMenu.SetActive(false);
                        MainMenu.SetActive(true);
                        carBool = false;
                        MenuCars[currentcar].SetActive(false);
                    }
                    else
                    {
                        ErrorMessage.text = "select Unlocked Car..!!";
                        ErrorDialog.SetActive(true);

                    }

                }
                else
                {
                    CarMenu.SetActive(false);
                    MainMenu.SetActive(true);
                    carBool = false;
                    MenuCars[currentcar].SetActive(true);
                }
                break;
            // Only opens a confirmation; the money is spent in Ok. For example, Money 500 and
            // price 300 raises IsPurchase, and Ok then leaves 200.
            case 4:
                if (Money >= carPrice[currentcar])
                {
                    ErrorMessage.text = "Do You Want To Purchase This Car..!!";
                    ErrorDialog.SetActive(true);
                    IsPurchase = true;
                }
                else
                {
                    ErrorMessage.text = "Not sufficient Money..!!";
                    ErrorDialog.SetActive(true);
                }
                break;
            // Same ownership check as code 3, but it continues to the level panel instead.
            case 5:
                if (CarLockImage.activeSelf)
                {
                    if (Testing)
                    {
                        CarMenu.SetActive(false);
                        LevelMenu.SetActive(true);
                        carBool = false;
                        MenuCars[currentcar].SetActive(true);
                    }
                    else
                    {
                        ErrorMessage.text = "select Unlocked Car..!!";
                        ErrorDialog.SetActive(true);
                    }

                }
                else
                {
                    CarMenu.SetActive(false);
                    LevelMenu.SetActive(true);
                    carBool = false;
                    MenuCars[currentcar].SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// i indexes LevelLock and is stored as the level number, so it must also be valid for
    /// LevelManager.LevelDetail.
    /// </summary>
    public void LevelButton(int i)
    {


        if (LevelLock[i].activeSelf == true)
        {
            if (Testing)
            {
                LoadingMenu.SetActive(true);
                LevelMenu.SetActive(false);
                PlayerPrefs.SetInt("Level", i);
                PlayerPrefs.SetInt("Car", currentcar);
                PlayerPrefs.SetInt("Money", Money);
                PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);
                Application.LoadLevelAsync(1);
            }
            else
            {
                ErrorMessage.text = "select Unlocked Level..!!";
                ErrorDialog.SetActive(true);

            }

        }
        else
        {

            // Level, car, money and ownership are saved before the load, so the next scene can
            // read them; scene build index 1 is then loaded asynchronously.
            LoadingMenu.SetActive(true);
            LevelMenu.SetActive(false);
            PlayerPrefs.SetInt("Level", i);
            PlayerPrefs.SetInt("Car", currentcar);
            PlayerPrefs.SetInt("Money", Money);
            PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);
            Application.LoadLevelAsync(1);
        }

    }
    public void LevelBackButton()
    {
        LevelMenu.SetActive(false);
        MainMenu.SetActive(true);
    }
    public void OkBtn(GameObject other)
    {

        // Hides whichever object the button passes in.
        other.SetActive(false);
    }

    public void Ok()
    {

        // Completes a purchase started by CarsMenu code 4; the flag is cleared first, so a
        // repeated call does nothing.
        if (IsPurchase == true)
        {
            IsPurchase = false;
            CarLockImage.SetActive(false);
            Money -= carPrice[currentcar];
            MoneyText.text = Money.ToString();
            PurchasedCar[currentcar] = 1;
            // The reduced money and the new ownership are saved at once, not only when a level is
            // launched.
            PlayerPrefs.SetInt("Money", Money);
            PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);

        }
    }

    void OnApplicationQuit()
    {
        // Clearing IsNext makes the next launch after a normal quit open on the main panel.
        b = 0;
        PlayerPrefs.SetInt("IsNext", b);
    }
}
