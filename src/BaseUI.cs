using UnityEngine;

/// <summary>
/// Base for menu screens. While enabled, it subscribes its virtual handlers to the player events,
/// so subclasses override only the ones they show.
/// </summary>
public class BaseUI : MonoBehaviour {
	

	void Awake (){
	}
	/// <summary>
	/// Every handler added here is removed in OnDisable, so a disabled or destroyed screen receives
	/// no events.
	/// </summary>
	void OnEnable () {
		
		//Hook the PlayerCashUpdated function to the OnCashUpdated Event
		EventHandlers.OnCashUpdated += new EventHandlers.PlayerTotalCash(PlayerCashUpdated);
		
		//Hook the PlayerGoldUpdated function to the OnGoldUpdated Event
		EventHandlers.OnGoldUpdated += new EventHandlers.PlayerTotalGold(PlayerGoldUpdated);
		
		//Hook the PlayerInfo function to the OnPlayerChanged Event
		EventHandlers.OnPlayerChanged += new EventHandlers.PlayerSelected(PlayerInfo);
		
		//Hook the PlayerGameTime function to the OnGameTimeUpdated Event
		EventHandlers.OnGameTimeUpdated += new EventHandlers.PlayerGameTime(PlayerGameTime);
		
		//Hook the CiviliansKills function to the OnKillsUpdatedCivilians Event
		EventHandlers.OnKillsUpdatedCivilians += new EventHandlers.PlayerKillsCivilians(CiviliansKills);
		
		//Hook the GangsterKills function to the OnKillsUpdatedGangster Event
		EventHandlers.OnKillsUpdatedGangster += new EventHandlers.PlayerKillsCGangster(GangsterKills);
	}

	/// <summary>
	/// Removing a new delegate for the same method and instance unsubscribes the one added in
	/// OnEnable.
	/// </summary>
	void OnDisable () {
		//Unhook the PlayerCashUpdated function from the OnCashUpdated Event
		EventHandlers.OnCashUpdated -= new EventHandlers.PlayerTotalCash(PlayerCashUpdated);
		
		//Unhook the PlayerGoldUpdated function from the OnGoldUpdated Event
		EventHandlers.OnGoldUpdated -= new EventHandlers.PlayerTotalGold(PlayerGoldUpdated);
		
		//Unhook the PlayerInfo function from the OnPlayerChanged Event
		EventHandlers.OnPlayerChanged -= new EventHandlers.PlayerSelected(PlayerInfo);
		
		//Unhook the PlayerGameTime function from the OnGameTimeUpdated Event
		EventHandlers.OnGameTimeUpdated -= new EventHandlers.PlayerGameTime(PlayerGameTime);
		
		//Unhook the CiviliansKills function from the OnKillsUpdatedCivilians Event
		EventHandlers.OnKillsUpdatedCivilians -= new EventHandlers.PlayerKillsCivilians(CiviliansKills);
		
		//Unhook the GangsterKills function from the OnKillsUpdatedGangster Event
		EventHandlers.OnKillsUpdatedGangster -= new EventHandlers.PlayerKillsCGangster(GangsterKills);

	}

    /// <summary>
    /// Empty defaults, so an event a subclass ignores does nothing.
    /// </summary>
    public virtual void PlayerCashUpdated(int PlayerCash) 
	{
		
	}

	public virtual void PlayerGoldUpdated(int PlayerGold) 
	{
		
	}

	public virtual void PlayerInfo(string PlayerName) 
	{
		
	}

	public virtual void PlayerGameTime(float GameTime) 
	{
		
	}

	public virtual void CiviliansKills(int CivilianKills) 
	{
		
	}

	public virtual void GangsterKills(int GangsterKills) 
	{
		
	}

    /// <summary>
    /// Virtual so subclasses can replace the start-up behaviour.
    /// </summary>
    public virtual void Start()
    {
        print("This is Parent");
    }

    public void AddCash(int _valueToAdd)
    {
        print("adding cash");
    }

    /// <summary>
    /// Unity calls this after each scene load, with the index of the scene.
    /// </summary>
    public void OnLevelWasLoaded(int levelNo)
    {
        print("Level: "+levelNo+" Loaded.");
    }

    public void PlayGame()
    {
        // Play starts only once a player is selected; an empty selection shows an alert instead.
        if (EventHandlers.getPlayerSelected().Equals(string.Empty))
        {
            // FindObjectOfType searches the scene on every call, so a UIController must be present
            // here or the call throws.
            FindObjectOfType<UIController>().setAlert("Alert!", "Please select player from the shop to continue.", "Got it", "ok");
        }
        else
        {
			// Ad steps run only when an AdsManager instance exists, so the gameplay scene still
			// opens without one.
			if (AdsManager.Instance) {
				AdsManager.Instance.OnLoading();
				AdsManager.Instance.SetEvent("Gameplay_loading");
				AdsManager.Instance.HideBanner();
			}

            FindObjectOfType<UIController>().OpenScene("Gameplay");
            print("playing game");
        }
    }

    public void OpenLevelSelection()
    {
        FindObjectOfType<UIController>().MissionSelection.SetActive(true);
    }

    public void WatchVideo()
    {
        print("watching video");
    }

    public void ShareGame()
    {
        print("sharing game");
    }

    public void Purchase(string ProductID)
    {
        print("Purchase: "+ProductID);
    }

    public void ChangeSoundSettings(bool Change)
    {
        print("Sounds: " + Change);
    }

    public void ChangeMusicSettings(bool Change)
    {
        print("Musics: " + Change);
    }
}
