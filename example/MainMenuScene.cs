/*
 * Builds the main menu scene in code: the sound, ads and event managers first, then a canvas whose
 * screens are panels made by the Scenes helpers, with buttons wired to MainMenuUIController,
 * UIController and each screen's own component. Only the main screen starts active. The other
 * screens start hidden and are stored in fields of ui so that its methods can switch between them.
 * Pop-up dialogs are copies of one template, built on first use and cached in dialogPrefab.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// Scene 0 "MainMenu" as its scene file sets it up: the kept managers, the menu canvas with its screens,
/// and the buttons wired to the public methods the inspector would wire.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Stays set after the first PopUp call. The template lives under the Prefabs holder, which is
    /// kept across loads, so a rebuilt menu reuses it.
    /// </summary>
    static DialogBox dialogPrefab;

    public static void Build()
    {
        // Kept across loads; a copy made by a later load removes itself in its Awake.
        var sound = new GameObject("SoundController").AddComponent<SoundController>();
        // All three sources are children of the SoundController object and so persist with it.
        // Only the two music sources get a clip and start playing. ClickSource has no clip, and
        // buttonClick is a separate clip.
        sound.sounds = new SoundController.Sounds
        {
            mainMenuSource = Source("MainMenuMusic", sound.transform, true),
            gamePlaySource = Source("GameplayMusic", sound.transform, true),
            tempSource = Source("ClickSource", sound.transform, false),
            buttonClick = new AudioClip { name = "Click" },
        };
        // Both music tracks play; the menu starts with the gameplay track muted.
        sound.sounds.gamePlaySource.mute = true;
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("EventHandlers").AddComponent<EventHandlers>();
        // Sources muted by the saved sound volume: one with SoundOff, a group under UISoundControl.
        Source("MenuAmbience", null, true).gameObject.AddComponent<SoundOff>();
        // Both sources under MenuSfx are made without a clip and are not played.
        var sfx = new GameObject("MenuSfx");
        sfx.AddComponent<UISoundControl>();
        Source("SfxSwoosh", sfx.transform, false);
        Source("SfxCoins", sfx.transform, false);

        // The canvas has no parent. Its UIController fields MissionSelection, alertBox and
        // loadingPanel are filled further down.
        var canvas = Panel("Canvas", null).transform;
        var ui = canvas.gameObject.AddComponent<MainMenuUIController>();
        var uiController = canvas.gameObject.AddComponent<UIController>();

        var main = Panel("MainMenuScreen", canvas).transform;
        ui.mainMenuScreen = main.gameObject;
        ui.cashText = Label("Cash", main, "0");
        Button("Play", main, ui.PlayBtn);
        Button("Store", main, ui.StoreBtn);
        Button("Settings", main, ui.SettingsBtn);
        Button("MoreGames", main, ui.MoreGamesClicked);
        Button("Exit", main, ui.ExitClicked);
        Button("RateUs", main, ui.RateUs);
        Button("PrivacyPolicy", main, ui.PrivacyPolicy);
        Button("DeveloperPage", main, ui.OpenTAGStore);
        Button("WatchVideo", main, ui.WatchVideo);
        // These product ids are the same strings the store screen's buttons pass to ItemPurchase.
        Button("RemoveAds", main, () => ui.RemoveAdsFunction("remove_ads"));
        Button("UnlockAll", main, () => ui.UnlockLevels("unlock_all"));
        // Pop-ups made on demand, as their callers would make them.
        Button("RateUsDialog", main, () => PopUp(canvas).SetPopUpDetails("RateUsPopUp", "Enjoying the game?",
            "Rate", "Later", "Rate us on the store", null));
        // Each click calls PopUp, so each click adds a new dialog copy to the canvas.
        Button("RemoveAdsDialog", main, () => PopUp(canvas).SetPopUpDetails("RemoveAdsPopUp", "Remove ads",
            "Buy", "Play without ads", null));
        Button("InfoDialog", main, () =>
        {
            var info = PopUp(canvas);
            // Only this pop-up sets autoDestroy. The other two leave it at its default.
            info.autoDestroy = true;
            info.SetPopUpDetails("InfoPopUp", "New missions every day", "OK", null);
        });

        // These buttons get no click handler here, because Button skips wiring when onClick is
        // null.
        var panel = Panel("MenuPanel", main);
        var menu = panel.AddComponent<MainMenu>();
        menu.SelectedPlayerNameTxt = Label("PlayerName", panel.transform);
        menu.PlayerCashTxt = Label("PlayerCash", panel.transform);
        menu.goldText = Label("Gold", panel.transform);
        menu.PlayBtn = Button("Levels", panel.transform);
        menu.StartBtn = Button("Start", panel.transform);
        menu.WatchVideoBtn = Button("FreeVideo", panel.transform);
        menu.SocializeBtn = Button("Share", panel.transform);

        var levels = Panel("LevelSelection", canvas, false).transform;
        // One object serves as both the level selection screen of ui and the MissionSelection of
        // uiController.
        ui.levelSelectionScreen = uiController.MissionSelection = levels.gameObject;
        Button("Back", levels, ui.BackFromLevelSelection);
        ui.levelBtns = new LevelBtnController[5];
        for (int i = 0; i < ui.levelBtns.Length; i++)
        {
            // A per-iteration copy, because the for variable is shared by all lambdas. With it, i
            // = 0 makes "Level1" calling levelSelected(1) and i = 4 makes "Level5" calling
            // levelSelected(5). Capturing i instead would pass 5 to every button.
            int level = i + 1;
            var btn = Button("Level" + level, levels, () => ui.levelSelected(level)).gameObject;
            ui.levelBtns[i] = btn.AddComponent<LevelBtnController>();
            // This label becomes the button's second child, so Caption, which reads child 0, still
            // finds the "Text" caption.
            ui.levelBtns[i].selectedCircle = Label("Selected", btn.transform, "(selected)").gameObject;
            ui.levelBtns[i].selectedCircle.SetActive(false);
        }
        Button("StartGame", levels, ui.StartGame);

        var settingsScreen = Panel("SettingsScreen", canvas, false).transform;
        ui.settingsScreen = settingsScreen.gameObject;
        var settings = settingsScreen.gameObject.AddComponent<Settings>();
        // Sensitivity ranges from 0.1 to 5, while the music and sound sliders keep the default 0
        // to 1.
        settings.sensitivitySlider = Slider("Sensitivity", settingsScreen, 0.1f, 5f);
        settings.musicSlider = Slider("Music", settingsScreen);
        settings.soundSlider = Slider("Sound", settingsScreen);
        Button("CloseSettings", settingsScreen, settings.CloseSettings);

        var storeScreen = Panel("StoreScreen", canvas, false).transform;
        ui.storeScreen = storeScreen.gameObject;
        var store = storeScreen.gameObject.AddComponent<StoreController>();
        Button("BuyRemoveAds", storeScreen, () => store.ItemPurchase("remove_ads"));
        Button("BuyUnlockAll", storeScreen, () => store.ItemPurchase("unlock_all"));
        Button("CloseStore", storeScreen, store.CloseStore);

        var exitPanel = Panel("ExitPanel", canvas, false).transform;
        ui.exitPanel = exitPanel.gameObject;
        Label("ExitQuestion", exitPanel, "Do you want to exit?");
        var exit = exitPanel.gameObject.AddComponent<ExitUI>();
        exit.yesButton = Button("ExitYes", exitPanel, ui.ExitYesClicked);
        exit.noButton = Button("ExitNo", exitPanel, ui.ExitNoClicked);

        // The more-games panel slides in from below each time it opens.
        var moreGames = Panel("MoreGamesPanel", canvas, false);
        ui.moreGamesPanel = moreGames;
        // A foreach variable is new on each iteration, so each button passes its own game name.
        foreach (var game in new[] { "SuperHero", "PrisonEscapeV3", "PrisonEscapeV2", "NavyGunner" })
            Button(game, moreGames.transform, () => ui.ReDirectToGame(game));
        // This button closes the panel directly rather than through ui.
        Button("CloseMoreGames", moreGames.transform, () => moreGames.SetActive(false));
        var slide = moreGames.AddComponent<UIElementAnimationController>();
        // The panel starts 600 units below its resting position and moves up to zero, after a 0.2
        // wait at speed 0.5.
        slide.startPos = new Vector3(0, -600, 0);
        slide.moveToPos = Vector3.zero;
        slide.startWait = 0.2f;
        slide.speed = 0.5f;

        // A plain label on the canvas, hidden until ui shows it.
        ui.noVideoAvailable = Label("NoVideo", canvas, "No video available").gameObject;
        ui.noVideoAvailable.SetActive(false);
        ui.loadingScreen = Panel("LoadingScreen", canvas, false);
        Label("LoadingText", ui.loadingScreen.transform, "Loading...");

        var alertBox = Panel("AlertBox", canvas, false);
        var alert = uiController.alertBox = alertBox.AddComponent<AlertBox>();
        alert.titleTxt = Label("AlertTitle", alertBox.transform);
        alert.descTxt = Label("AlertText", alertBox.transform);
        alert.actionBtn = Button("AlertButton", alertBox.transform);
        // This works because Button makes the caption as the button's first child.
        alert.btnTxt = Caption(alert.actionBtn);
        // This panel is separate from the "LoadingPanel" resource that Scenes registers. It is
        // hidden here so that UIController.OpenScene can show it before starting a load.
        uiController.loadingPanel = LoadingPanel("MenuLoadingPanel", canvas);
        uiController.loadingPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. Music sources get a new clip named after
    /// the object and play at once. Other sources get neither a clip nor playback.
    /// </summary>
    static AudioSource Source(string name, Transform parent, bool music)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        var source = go.AddComponent<AudioSource>();
        if (music)
        {
            source.clip = new AudioClip { name = name };
            source.Play();
        }
        return source;
    }

    /// <summary>A new pop-up from the dialog prefab, on the canvas, for its caller to set up.</summary>
    static DialogBox PopUp(Transform canvas)
    {
        // The template itself is active, but it sits under the inactive holder. As a result,
        // copies placed on the active canvas come out active.
        if (dialogPrefab == null)
        {
            var go = Panel("DialogBox", Prefabs);
            dialogPrefab = go.AddComponent<DialogBox>();
            dialogPrefab.headingText = Label("Heading", go.transform);
            dialogPrefab.headingText.rectTransform.anchoredPosition = new Vector2(60, 80);
            dialogPrefab.instructionText = Label("Instruction", go.transform);
            dialogPrefab.instructionText.rectTransform.anchoredPosition = new Vector2(60, 20);
            dialogPrefab.displayImage = Image("DisplayImage", go.transform);
            dialogPrefab.displayImage.rectTransform.anchoredPosition = new Vector2(-120, 40);
            dialogPrefab.positiveButton = Button("Positive", go.transform);
            dialogPrefab.positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, -80);
            dialogPrefab.negativeButton = Button("Negative", go.transform);
            dialogPrefab.negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, -80);
        }
        // Instantiate remaps the DialogBox references to the copy's own children, so each pop-up
        // edits its own texts and buttons.
        return Object.Instantiate(dialogPrefab, canvas);
    }
}
