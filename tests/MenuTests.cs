/*
 * Exercises the menu scene the way a player would. Each test starts with Play.Launch, which wipes
 * PlayerPrefs and starts the game afresh. It then presses named buttons through Game.Click and
 * checks which objects are active, what texts read and what PlayerPrefs holds. State carries
 * between steps only through PlayerPrefs and the loaded scene, and some tests pass into the race
 * scene, where Play.Finish drives a lap to earn money.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the ErrorMessage text at each use, so an assertion sees the message set by the latest
    /// click; the tests match exact strings.
    /// </summary>
    static string Error { get { return Play.Get<Text>("ErrorMessage").text; } }

    [Fact]
    public void Launch_FirstLaunchMakesTheSaveAndShowsTheMainMenu()
    {
        Play.Launch();
        // A fresh save has three car slots, and only the first is marked owned with a 1.
        Assert.Equal(new[] { 1, 0, 0 }, PlayerPrefsX.GetIntArray("purchasedCar"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
        Assert.Equal("0", Play.Get<Text>("MoneyText").text);
        Assert.True(Play.Shown("MainMenu"));
        Assert.False(Play.Shown("LevelMenu"));
        // With Unlock at 1, the first level's lock is hidden and the second level's lock is shown.
        Assert.False(GameObject.Find("Lock 0").activeSelf);
        Assert.True(GameObject.Find("Lock 1").activeSelf);
        Assert.True(Play.Shown("MenuCar 1"));
        Assert.False(Play.Shown("MenuCar 2"));
        Assert.True(Play.Get<Toggle>("Music").isOn);
        Assert.False(Play.Get<AudioSource>("MusicAS").mute);
    }

    [Fact]
    public void Launch_LaterLaunchesShowTheSavedSettings()
    {
        Play.Launch();
        Game.Click("Settings");
        Game.Click("Music");
        Game.Click("Save");
        // Starting again without PlayerPrefs.DeleteAll is a later launch, so the saved music
        // choice must come back on both the toggle and the AudioSource.
        Game.Start();
        Assert.False(Play.Get<Toggle>("Music").isOn);
        Assert.True(Play.Get<AudioSource>("MusicAS").mute);
        Assert.True(Play.Get<Toggle>("SFX").isOn);
        Assert.False(Play.Get<AudioSource>("SFXAS").mute);
    }

    [Fact]
    public void Navigation_OpensAndClosesThePanels()
    {
        Play.Launch();
        Game.Click("Levels");
        Assert.True(Play.Shown("LevelMenu"));
        Assert.False(Play.Shown("MainMenu"));
        Game.Click("Back");
        Assert.False(Play.Shown("LevelMenu"));
        Assert.True(Play.Shown("MainMenu"));
        Game.Click("Garage");
        Assert.True(Play.Shown("GarageMenu"));
        Assert.False(Play.Shown("MainMenu"));
        Game.Click("Close");
        Assert.False(Play.Shown("GarageMenu"));
        Assert.True(Play.Shown("MainMenu"));
        Game.Click("Settings");
        Assert.True(Play.Shown("SettingMenu"));
        // Settings is the one panel that opens over the main menu without hiding it; Save then
        // closes it before Cars is pressed.
        Assert.True(Play.Shown("MainMenu"));
        Game.Click("Save");
        Game.Click("Cars");
        Assert.True(Play.Shown("CarMenu"));
        Assert.False(Play.Shown("MainMenu"));
    }

    [Fact]
    public void Settings_MuteAtOnceAndSaveForTheRace()
    {
        Play.Launch();
        Game.Click("Settings");
        Game.Click("Music");
        Game.Click("SFX");
        Assert.True(Play.Get<AudioSource>("MusicAS").mute);
        Assert.True(Play.Get<AudioSource>("SFXAS").mute);
        // A toggle mutes its AudioSource at once, but PlayerPrefs changes only on Save. Music ends
        // at 1 because it is toggled twice, and sfx ends at 0 because it is toggled once.
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Game.Click("Music");
        Assert.False(Play.Get<AudioSource>("MusicAS").mute);
        Game.Click("Save");
        Assert.False(Play.Shown("SettingMenu"));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
        Game.Click("Levels");
        Game.Click("Level 0");
        // In the race scene, BG and SFX follow the saved flags: music 1 leaves BG unmuted, and sfx
        // 0 mutes SFX.
        Assert.False(Play.Get<AudioSource>("BG").mute);
        Assert.True(Play.Get<AudioSource>("SFX").mute);
    }

    [Fact]
    public void CarBrowsing_StepsAndWrapsWithPriceAndLock()
    {
        Play.Launch();
        Game.Click("Cars");
        // Browsing covers three cars priced $0, $3000 and $8000. Next goes from car 1 to 2, two
        // more Nexts wrap round to 1, and Previous from 1 wraps to 3.
        Game.Click("Next");
        Assert.True(Play.Shown("MenuCar 2"));
        Assert.False(Play.Shown("MenuCar 1"));
        Assert.Equal("$3000", Play.Get<Text>("CarPrice").text);
        Assert.True(Play.Shown("CarLockImage"));
        Assert.True(Play.Shown("Buy"));
        Game.Click("Next");
        Game.Click("Next");
        Assert.True(Play.Shown("MenuCar 1"));
        Assert.Equal("$0", Play.Get<Text>("CarPrice").text);
        Assert.False(Play.Shown("CarLockImage"));
        Assert.False(Play.Shown("Buy"));
        Game.Click("Previous");
        Assert.True(Play.Shown("MenuCar 3"));
        Assert.Equal("$8000", Play.Get<Text>("CarPrice").text);
        Assert.True(Play.Shown("CarLockImage"));
    }

    [Fact]
    public void CarChoice_RefusesALockedCar()
    {
        Play.Launch();
        Game.Click("Cars");
        Game.Click("Next");
        Game.Click("Done");
        Assert.Equal("select Unlocked Car..!!", Error);
        Assert.True(Play.Shown("ErrorDialog"));
        Assert.True(Play.Shown("CarMenu"));
        Game.Click("Ok");
        Assert.False(Play.Shown("ErrorDialog"));
        // Race is refused in the same way as Done while a locked car is shown. After Previous
        // returns to the owned car 1, Race opens the level menu.
        Game.Click("Race");
        Assert.True(Play.Shown("ErrorDialog"));
        Assert.False(Play.Shown("LevelMenu"));
        Game.Click("Ok");
        Game.Click("Previous");
        Game.Click("Race");
        Assert.True(Play.Shown("LevelMenu"));
        Assert.False(Play.Shown("CarMenu"));
        Game.Click("Back");
        Game.Click("Cars");
        // Done on an owned car goes back to the main menu instead.
        Game.Click("Done");
        Assert.True(Play.Shown("MainMenu"));
        Assert.False(Play.Shown("CarMenu"));
    }

    [Fact]
    public void Buying_NeedsTheMoneyAndAConfirmation()
    {
        Play.Launch();
        Game.Click("Cars");
        Game.Click("Next");
        Game.Click("Buy");
        Assert.Equal("Not sufficient Money..!!", Error);
        Game.Click("Ok");
        Assert.True(Play.Shown("CarLockImage"));
        Assert.Equal(new[] { 1, 0, 0 }, PlayerPrefsX.GetIntArray("purchasedCar"));

        // The money is won in a race.
        Game.Click("Previous");
        Game.Click("Race");
        Game.Click("Level 0");
        // Waiting 3.6 seconds clears the race countdown. Finish then drives for at most 60
        // seconds, until GameOverMenu shows.
        Game.Wait(3.6f);
        Play.Finish();
        Game.Click("Menu");
        Game.Click("Cars");
        Game.Click("Next");
        Game.Click("Buy");
        // With enough money, Buy asks for confirmation through the same dialog, and Ok completes
        // the purchase.
        Assert.Equal("Do You Want To Purchase This Car..!!", Error);
        Game.Click("Ok");
        // Money starts at 0, and 7000 is left after the $3000 car, so the race must have paid
        // 10000.
        Assert.Equal("7000", Play.Get<Text>("MoneyText").text);
        Assert.Equal(7000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(new[] { 1, 1, 0 }, PlayerPrefsX.GetIntArray("purchasedCar"));
        Assert.False(Play.Shown("CarLockImage"));
        Game.Click("Race");
        Assert.True(Play.Shown("LevelMenu"));
    }

    [Fact]
    public void Paint_GivesTheShownCarTheSwatchColour()
    {
        Play.Launch();
        Game.Click("Garage");
        Game.Click("Red");
        // The test keeps one material reference, so it passes only if each swatch changes that
        // material's colour in place.
        Material paint = GameObject.Find("MenuCar 1/Body").GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Equal(new Color(1, 0, 0, 1), paint.color);
        Game.Click("Blue");
        Assert.Equal(new Color(0, 0, 1, 1), paint.color);
    }

    [Fact]
    public void LevelChoice_LoadsTheRaceOrRefusesALockedLevel()
    {
        Play.Launch();
        Game.Click("Levels");
        Game.Click("Level 1");
        Assert.Equal("select Unlocked Level..!!", Error);
        // Index 0 is the menu scene, and choosing the unlocked level 0 loads scene 1.
        Assert.Equal(0, Application.loadedLevel);
        Game.Click("Ok");
        Game.Click("Level 0");
        Assert.Equal(1, Application.loadedLevel);
        // One short frame lets the race scene start, so Level0 is active and GameManager has the
        // Player as its current player.
        Game.Wait(0.1f);
        Assert.True(GameObject.Find("Level0").activeSelf);
        Assert.Equal("Player", GameManager.GMInstance.CurrentPlayer.name);
    }

    [Fact]
    public void Quit_ClearsIsNextInBothScenes()
    {
        Play.Launch();
        // With IsNext set to 1 before a start, the menu opens straight on the level list. Quit
        // must reset IsNext to 0 both here and after level 0 loads.
        PlayerPrefs.SetInt("IsNext", 1);
        Game.Start();
        Assert.True(Play.Shown("LevelMenu"));
        Assert.False(Play.Shown("MainMenu"));
        EngineHost.Quit();
        Assert.Equal(0, PlayerPrefs.GetInt("IsNext"));
        Game.Click("Level 0");
        PlayerPrefs.SetInt("IsNext", 1);
        EngineHost.Quit();
        Assert.Equal(0, PlayerPrefs.GetInt("IsNext"));
    }
}
