/*
 * Main menu screen built on BaseUI: it shows the player's name, cash and gold, and in Start binds
 * its four buttons to WatchVideo, ShareGame, PlayGame and OpenLevelSelection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : BaseUI {

    [HideInInspector]
	public bool isMainMenu = false;


    public Text SelectedPlayerNameTxt;
    public Text PlayerCashTxt;
    public Button WatchVideoBtn;
    public Button SocializeBtn;

    public Button PlayBtn;
    public Button StartBtn;
    public Text goldText;
    [HideInInspector]
    public bool isReady = true;
    [HideInInspector]
    public string TextInfo = string.Empty;

	public void SwitchToggleMainMenu()
	{
		isMainMenu = !isMainMenu;
	}
    /// <summary>
    /// The cash text may be unassigned; the gold and name texts must be set.
    /// </summary>
    public override void PlayerCashUpdated(int PlayerCash)
    {
        if(PlayerCashTxt!=null)
        {
            PlayerCashTxt.text = "$ " + PlayerCash;
        }
    }
    public override void PlayerGoldUpdated(int PlayerGold)
    {
        goldText.text = "+" + PlayerGold;
    }
    public override void PlayerInfo(string PlayerName)
    {
        SelectedPlayerNameTxt.text = PlayerName;
    }
    public override void Start()
    {
        print("Default Cash: " + EventHandlers.getTotalCash());

        // Removing listeners first leaves one handler per button even if Start runs more than
        // once.
        WatchVideoBtn.onClick.RemoveAllListeners();
        WatchVideoBtn.onClick.AddListener(() => WatchVideo());

        SocializeBtn.onClick.RemoveAllListeners();
        SocializeBtn.onClick.AddListener(() => ShareGame());

        StartBtn.onClick.RemoveAllListeners();
        StartBtn.onClick.AddListener(() => PlayGame());

        PlayBtn.onClick.RemoveAllListeners();
        PlayBtn.onClick.AddListener(() => OpenLevelSelection());
    }
	public void SwitchToggle()
	{
        isReady = !isReady;
	}

}
