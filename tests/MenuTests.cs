using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Fresh
{
    [Fact] // 1: updates store the sum and raise their events to the menu panel
    public void SavedProgressUpdatesRaiseEvents()
    {
        EventHandlers.updateCash(120);
        EventHandlers.updateGold(5);
        EventHandlers.updatePlayer("Rex");
        EventHandlers.UpdateCivilianKills(2);
        EventHandlers.UpdateGangsterKills(3);
        EventHandlers.UpdateGameTime(1.5f);
        EventHandlers.UpdateGameTime(1f);
        Assert.Equal(5120, Cash);
        Assert.Equal("$ 5120", Txt("PlayerCash"));
        Assert.Equal("+55", Txt("Gold"));
        Assert.Equal("Rex", Txt("PlayerName"));
        Assert.Equal(2, PlayerPrefs.GetInt("Kills_Civilians"));
        Assert.Equal(3, PlayerPrefs.GetInt("Kills_Gangster"));
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("GameTime"));
    }

    [Fact] // 1: first read gives and saves 5000 cash and 50 gold
    public void FirstReadDefaults()
    {
        Assert.Equal(5000, Cash);
        PlayerPrefs.DeleteAll();
        Assert.Equal(5000, EventHandlers.getTotalCash());
        Assert.Equal(50, EventHandlers.getTotalGold());
        Assert.Equal(5000, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalGold"));
    }

    [Fact] // 1: cash and gold never go below 0 (overspending, int overflow)
    public void CashAndGoldFloorAtZero()
    {
        EventHandlers.updateCash(-6000);
        Assert.Equal(0, Cash);
        Assert.Equal("$ 0", Txt("PlayerCash"));
        EventHandlers.updateGold(-51);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGold"));
        EventHandlers.updateCash(int.MaxValue);
        EventHandlers.updateCash(1);
        Assert.Equal(0, Cash);
    }

    [Fact] // 1: sound/music flags and vehicle control kept in PlayerPrefs; Constants' cash adds and floors at 0
    public void ConstantsFlagsAndCash()
    {
        Assert.True(Constants.isSoundOn());
        Assert.True(Constants.isMusicOn());
        Assert.Equal("buttons", Constants.GetVehicleControl());
        Constants.setSound(1);
        Constants.setMusic(1);
        Constants.SetVehicleControl("tilt");
        Assert.False(Constants.isSoundOn());
        Assert.False(Constants.isMusicOn());
        Assert.Equal("tilt", PlayerPrefs.GetString("VehicleControl"));
        Constants.SetTotalCash(20);
        Assert.Equal(5020, Cash);
        Constants.ConsumeTotalCash(9999);
        Assert.Equal(0, Cash);
        Constants.SetTotalScore(3);
        Constants.SetTotalScore(4);
        Assert.Equal(7, Constants.GetTotalScore());
    }

    [Fact] // 2: Play/Back; Store, Settings, More games and Exit open their panels; Exit no closes
    public void MenuScreens()
    {
        Do("click Play");
        Assert.True(On("LevelSelection"));
        Assert.False(On("MainMenuScreen"));
        Do("click Back");
        Assert.True(On("MainMenuScreen"));
        Assert.False(On("LevelSelection"));
        Do("click Store");
        Assert.True(On("StoreScreen"));
        Do("click CloseStore", "click Settings");
        Assert.False(On("StoreScreen"));
        Assert.True(On("SettingsScreen"));
        Do("click MoreGames");
        Assert.True(On("MoreGamesPanel"));
        Do("click Exit");
        Assert.True(On("ExitPanel"));
        Do("click ExitNo");
        Assert.False(On("ExitPanel"));
        Assert.False(Engine.HasQuit);
    }

    [Fact] // 2: rate us, privacy policy, developer page and the more-games links open their addresses
    public void MenuLinks()
    {
        Do("click RateUs", "click PrivacyPolicy", "click DeveloperPage", "click MoreGames",
            "click SuperHero", "click PrisonEscapeV3", "click PrisonEscapeV2", "click NavyGunner");
        const string app = "OpenURL: https://play.google.com/store/apps/details?id=com.example.gamestudio.";
        Assert.Equal(new[] { app + "citygame", "OpenURL: http://www.gamestudio.example/privacypolicy.html",
            "OpenURL: https://play.google.com/store/apps/dev?id=DEVELOPER_ID", app + "superhero",
            app + "prisonescape.v3", app + "prisonescape.v2", app + "navygunner" },
            Engine.Log.Where(l => l.StartsWith("OpenURL")));
    }

    [Fact] // 2: the cash label shows the saved cash
    public void CashLabelShowsSavedCash()
    {
        PlayerPrefs.SetInt("TotalCash", 777);
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal("777", Txt("Cash"));
    }

    [Fact] // 2/1: on a first run the cash label shows the first-read 5000, as the menu panel does
    public void CashLabelOnFirstRun()
    {
        Assert.Equal("$ 5000", Txt("PlayerCash"));
        Assert.Equal("5000", Txt("Cash"));
    }

    [Fact] // 3: level lock: up to one past LevelsCleared is selected (circle, Globals); higher ignored
    public void LevelLock()
    {
        Globals.currentLevelNumber = 0;
        Do("click Play", "click Level2");
        Assert.Equal(0, Globals.currentLevelNumber);
        Assert.False(On("Level2/Selected"));
        Do("click Level1");
        Assert.Equal(1, Globals.currentLevelNumber);
        Assert.True(On("Level1/Selected"));
        PlayerPrefs.SetInt("LevelsCleared", 2);
        Do("click Level4", "click Level3");
        Assert.Equal(3, Globals.currentLevelNumber);
        Assert.True(On("Level3/Selected"));
        Assert.False(On("Level1/Selected"));
        Assert.False(On("Level4/Selected"));
    }

    [Fact] // 4: Start with no selected player shows the alert; Got it closes it
    public void StartWithoutPlayerAlerts()
    {
        Do("click Start");
        Assert.True(On("AlertBox"));
        Assert.Equal("Please select player from the shop to continue.", Txt("AlertText"));
        Assert.Equal("Got it", Txt("AlertButton/Text"));
        Assert.False(On("MenuLoadingPanel"));
        Do("click AlertButton");
        Assert.False(On("AlertBox"));
        Engine.Run(0.2f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact] // 4: the panel shows cash, gold and player; with a player Start opens the loading panel and Gameplay
    public void StartWithPlayerLoadsGameplay()
    {
        Assert.Equal("$ 5000", Txt("PlayerCash"));
        Assert.Equal("+50", Txt("Gold"));
        EventHandlers.updatePlayer("Rex");
        Assert.Equal("Rex", Txt("PlayerName"));
        Do("click Start");
        Assert.True(On("MenuLoadingPanel"));
        Assert.False(On("AlertBox"));
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(On("GameManager"));
    }

    [Fact] // 4: StartGame loads Gameplay behind the loading screen
    public void StartGameLoadsGameplay()
    {
        Do("click Play", "click StartGame");
        Assert.True(On("LoadingScreen"));
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact] // 5: a watched video adds 50 to the saved cash and the label
    public void WatchVideoAddsCash()
    {
        Do("click WatchVideo");
        Assert.Equal(5050, Cash);
        Assert.Equal("5050", Txt("Cash"));
    }

    [Fact] // 5: with no video the notice shows for 2 s and nothing is added
    public void NoVideoNotice()
    {
        Hooks(false, true);
        Do("click WatchVideo");
        Assert.True(On("NoVideo"));
        Engine.Run(1.8f);
        Assert.True(On("NoVideo"));
        Engine.Run(0.3f);
        Assert.False(On("NoVideo"));
        Assert.Equal(5000, Cash);
    }

    [Fact] // 6: the store answers unpaid: remove_ads / unlock_all from menu, store and pop-up grant nothing
    public void StoreUnpaidGrantsNothing()
    {
        Do("click RemoveAds", "click UnlockAll", "click Store", "click BuyRemoveAds", "click BuyUnlockAll",
            "click CloseStore", "click RemoveAdsDialog", "click RemoveAdsPopUp/Positive");
        Assert.Equal(3, Engine.Log.Count(l => l == "Purchase: remove_ads not paid"));
        Assert.Equal(2, Engine.Log.Count(l => l == "Purchase: unlock_all not paid"));
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        Assert.False(PlayerPrefs.HasKey("LevelsCleared"));
    }

    [Fact] // 6: a paid answer grants RemoveAds and 15 cleared levels (level 16 then selectable)
    public void StorePaidGrants()
    {
        Hooks(true, false);
        Do("click RemoveAds");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        Do("click Store", "click BuyUnlockAll");
        Assert.Equal(15, PlayerPrefs.GetInt("LevelsCleared"));
        var ui = Go("Canvas").GetComponent<MainMenuUIController>();
        ui.levelSelected(17);
        Assert.Equal(1, Globals.currentLevelNumber);
        ui.levelSelected(16);
        Assert.Equal(16, Globals.currentLevelNumber);
        PlayerPrefs.DeleteKey("RemoveAds");
        Do("click CloseStore", "click RemoveAdsDialog", "click RemoveAdsPopUp/Positive");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
    }

    [Fact] // 7: two-button form lays out texts (no image: hidden, texts at x 0); positive opens the store page, saves RateUsClicked, closes
    public void RateUsPopUp()
    {
        Do("click RateUsDialog");
        Assert.True(On("RateUsPopUp"));
        Assert.Equal("Enjoying the game?", Txt("RateUsPopUp/Heading"));
        Assert.Equal("Rate us on the store", Txt("RateUsPopUp/Instruction"));
        Assert.Equal("Rate", Txt("RateUsPopUp/Positive/Text"));
        Assert.Equal("Later", Txt("RateUsPopUp/Negative/Text"));
        Assert.False(On("RateUsPopUp/DisplayImage"));
        Assert.Equal(new Vector2(0, 80), At("RateUsPopUp/Heading"));
        Assert.Equal(new Vector2(0, 20), At("RateUsPopUp/Instruction"));
        Do("click RateUsPopUp/Positive");
        Assert.True(Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.gamestudio.citygame"));
        Assert.Equal("true", PlayerPrefs.GetString("RateUsClicked"));
        Assert.False(On("RateUsPopUp"));
    }

    [Fact] // 7: negative just closes; one-button form hides negative and centres positive; heading-only hides the instruction
    public void PopUpForms()
    {
        Do("click RateUsDialog", "click RateUsPopUp/Negative");
        Assert.False(On("RateUsPopUp"));
        Assert.False(Logged("OpenURL"));
        Assert.False(PlayerPrefs.HasKey("RateUsClicked"));
        Do("click RemoveAdsDialog");
        Assert.False(On("RemoveAdsPopUp/Negative"));
        Assert.Equal(new Vector2(0, -80), At("RemoveAdsPopUp/Positive"));
        Assert.Equal("Buy", Txt("RemoveAdsPopUp/Positive/Text"));
        Assert.Equal("Play without ads", Txt("RemoveAdsPopUp/Instruction"));
        Do("click InfoDialog");
        Assert.True(On("InfoPopUp/Heading"));
        Assert.False(On("InfoPopUp/Instruction"));
        Assert.False(On("InfoPopUp/Negative"));
        Assert.Equal("OK", Txt("InfoPopUp/Positive/Text"));
    }

    [Fact] // 7: autoDestroy closes the pop-up after 2 s
    public void PopUpAutoDestroy()
    {
        Do("click InfoDialog", "click RateUsDialog");
        Engine.Run(1.8f);
        Assert.True(On("InfoPopUp"));
        Engine.Run(0.3f);
        Assert.False(On("InfoPopUp"));
        Assert.True(On("RateUsPopUp"));
    }

    [Fact] // 8: the sliders load the saved values, save changes and set the sources' volumes; close hides
    public void SettingsSliders()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.3f);
        PlayerPrefs.SetFloat("SoundVolume", 0.4f);
        PlayerPrefs.SetFloat("MouseSensitivity", 2.5f);
        Do("click Settings");
        Assert.Equal(0.3f, Go("Music").GetComponent<Slider>().value);
        Assert.Equal(0.4f, Go("Sound").GetComponent<Slider>().value);
        Assert.Equal(2.5f, Go("Sensitivity").GetComponent<Slider>().value);
        var s = SoundController.Instance.sounds;
        Assert.Equal(0.3f, s.mainMenuSource.volume);
        Assert.Equal(0.4f, s.tempSource.volume);
        Do("set Music 0.8", "set Sound 0.1", "set Sensitivity 4");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(4f, PlayerPrefs.GetFloat("MouseSensitivity"));
        Assert.Equal(0.8f, s.mainMenuSource.volume);
        Assert.Equal(0.8f, s.gamePlaySource.volume);
        Assert.Equal(0.1f, s.tempSource.volume);
        Do("click CloseSettings");
        Assert.False(On("SettingsScreen"));
        Assert.Equal("Click", s.tempSource.lastPlayed.name);
    }

    [Fact] // 8: unsaved volumes play at 0.5; gameplay music in Gameplay; back in the menu one menu track; sources mute while the saved sound volume is 0
    public void MusicSwitchAndMute()
    {
        var s = SoundController.Instance.sounds;
        Assert.False(s.mainMenuSource.mute);
        Assert.True(s.gamePlaySource.mute);
        Assert.False(Go("MenuAmbience").GetComponent<AudioSource>().mute);
        Assert.False(Go("SfxCoins").GetComponent<AudioSource>().mute);
        Play();
        Assert.True(s.mainMenuSource.mute);
        Assert.False(s.gamePlaySource.mute);
        PlayerPrefs.SetFloat("SoundVolume", 0f);
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal(1, Count("MainMenuMusic"));
        Assert.False(s.mainMenuSource.mute);
        Assert.Equal(0.5f, s.mainMenuSource.volume);
        Assert.True(s.gamePlaySource.mute);
        Assert.True(Go("MenuAmbience").GetComponent<AudioSource>().mute);
        Assert.True(Go("SfxSwoosh").GetComponent<AudioSource>().mute);
    }

    [Fact] // 9: Exit yes quits the application
    public void ExitYesQuits()
    {
        Do("click Exit", "click ExitYes");
        Assert.True(Engine.HasQuit);
        Assert.True(Logged("Application.Quit"));
    }

    [Fact] // 10: each opening starts the panel at its start position and slides it to its target after the wait
    public void SlideInPanel()
    {
        Do("click MoreGames");
        Assert.Equal(new Vector2(0, -600), At("MoreGamesPanel"));
        Engine.Run(0.15f);
        Assert.Equal(new Vector2(0, -600), At("MoreGamesPanel"));
        Engine.Run(1f);
        Assert.True(At("MoreGamesPanel") == Vector2.zero);
        Do("click CloseMoreGames", "click MoreGames");
        Assert.Equal(new Vector2(0, -600), At("MoreGamesPanel"));
    }

    [Fact] // 11: the loading panel shows 00% and rises with the load's progress until the scene switches
    public void LoadingProgress()
    {
        EventHandlers.updatePlayer("Rex");
        Do("click Start");
        var seen = new List<int>();
        for (int i = 0; i < 20 && Application.loadedLevel == 0; i++)
        {
            seen.Add(int.Parse(Txt("MenuLoadingPanel/PercentageTxt").TrimEnd('%')));
            Assert.Equal(seen.Last() / 100f, Go("MenuLoadingPanel/BarFiller").GetComponent<Image>().fillAmount, 2);
            Engine.Frame();
        }
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0, seen[0]);
        Assert.True(seen.Last() > 0);
        Assert.Equal(seen.OrderBy(p => p), seen);
    }
}
