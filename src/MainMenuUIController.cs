/*
 * Drives the main menu: it switches between its screens, plays click sounds, opens store pages and
 * starts the Gameplay scene. While enabled it listens to AdsManager for purchase and
 * rewarded-video results. It writes their effects to PlayerPrefs keys (TotalCash, RemoveAds,
 * LevelsCleared) that level selection and the cash label read. Level selection checks
 * LevelsCleared and stores the chosen number in Globals.currentLevelNumber before StartGame loads
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUIController : MonoBehaviour 
{
	public GameObject mainMenuScreen;
	public GameObject levelSelectionScreen;
	public GameObject settingsScreen;

	public GameObject storeScreen;
    public GameObject loadingScreen;
    public GameObject exitPanel;
	public GameObject moreGamesPanel;
    public GameObject noVideoAvailable;
    public Text cashText;
	int totalCash;

	/// <summary>
	/// Indexed by level number minus one: button i stands for level i + 1.
	/// </summary>
	public LevelBtnController[] levelBtns;

	/// <summary>
	/// Debug switches: the first wipes every saved pref in Awake, the second marks 15 levels
	/// cleared in Start.
	/// </summary>
	public bool isClearPlayerPrefs;
    public bool unlockAll;

    /// <summary>
    /// Unity runs Awake before OnEnable, so a prefs wipe has already happened when the volume and
    /// cash are read here. Handlers are attached only if AdsManager exists at enable time, and
    /// OnDisable detaches the same two.
    /// </summary>
    void OnEnable()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased += PurchaseProducts;
            AdsManager.Instance.OnRewardedVideoCallBack += RewardCash;
        }

        SoundController.Instance.sounds.mainMenuSource.volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);

        SetCashOnStart();       

    }

    void OnDisable()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased -= PurchaseProducts;
            AdsManager.Instance.OnRewardedVideoCallBack -= RewardCash;
        }
    }

    /// <summary>
    /// Only a successful cash reward counts. For example, 120 saved plus a value of 50 stores 170,
    /// and then the label is refreshed.
    /// </summary>
    void RewardCash(RewardVideoResults result, RewardType type, int value)
    {
        if (result == RewardVideoResults.Success && type == RewardType.Cash)
        {
            int newCash = PlayerPrefs.GetInt("TotalCash", 0) + value;
            PlayerPrefs.SetInt("TotalCash", newCash);
            SetCashOnStart();
        }
    }

    void TurnOffVideoEffect()
    {
        noVideoAvailable.SetActive(false);
    }

    /// <summary>
    /// Requests a rewarded video worth 50 cash, whose result comes back through RewardCash. If no
    /// video is available, a notice shows for two seconds. Invoke finds TurnOffVideoEffect by its
    /// string name, so renaming that method stops the notice from hiding.
    /// </summary>
    public void WatchVideo()
    {
        if(AdsManager.Instance&& AdsManager.Instance.hasUnityAds_RewardedVideo())
        {
            AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Cash, 50);
        }
        else
        {
            noVideoAvailable.SetActive(true);
            Invoke("TurnOffVideoEffect", 2f);
        }
    }

    /// <summary>
    /// Forwards the sku to AdsManager; the outcome arrives later through PurchaseProducts.
    /// </summary>
    public void RemoveAdsFunction(string sku)
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.PurchaseProduct(sku);
        }
    }



    /// <summary>
    /// Same flow as RemoveAdsFunction; the two differ only in which sku the button passes.
    /// </summary>
    public void UnlockLevels(string sku)
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.PurchaseProduct(sku);
        }
    }

    /// <summary>
    /// Applies successful results for two skus. The event label has no separator: "In App
    /// Purchased" + "unlock_all" gives "In App Purchasedunlock_all".
    /// </summary>
    void PurchaseProducts(bool result, string sku)
    {
        if (result && sku.Equals("remove_ads"))
        {
            PlayerPrefs.SetString("RemoveAds", "true");
			if (AdsManager.Instance) 
			{
				AdsManager.Instance.SetEvent("In App Purchased" + sku);
			}
        }

        if (result && sku.Equals("unlock_all"))
        {
			// With 15 cleared levels, the levelSelected check accepts any level up to 16.
			PlayerPrefs.SetInt("LevelsCleared", 15);
			if (AdsManager.Instance) 
			{
				AdsManager.Instance.SetEvent("In App Purchased" + sku);
			}
        }
    }

	void Awake() 
	{
		if (isClearPlayerPrefs) 
		{
			PlayerPrefs.DeleteAll ();
		}
	}


	void Start () 
	{
        if (unlockAll)
        {
            PlayerPrefs.SetInt("LevelsCleared", 15);
        }

		if (SoundController.Instance != null) 
		{
			SoundController.Instance.PlayMainMenuSound ();
		} 
	}

	public void SetCashOnStart()
	{
		totalCash = EventHandlers.getTotalCash ();
		cashText.text = totalCash.ToString ();
	}

	public void PlayBtn()
	{
		levelSelectionScreen.SetActive (true);
		mainMenuScreen.SetActive (false);

		SoundController.Instance.PlayClickSound ();
	}

	public void RateUs()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);

		SoundController.Instance.PlayClickSound ();
	}

    public void PrivacyPolicy()
    {
		Application.OpenURL ("http://www.gamestudio.example/privacypolicy.html");
		
		SoundController.Instance.PlayClickSound ();
    }

	public void StoreBtn()
	{
		storeScreen.SetActive (true);
		SoundController.Instance.PlayClickSound ();
	}

	public void SettingsBtn()
	{
		if (AdsManager.Instance) 
		{
			AdsManager.Instance.OnSettingsScreen ();
			AdsManager.Instance.SetEvent ("Game_Settings");
		}

		SoundController.Instance.PlayClickSound ();
		settingsScreen.SetActive (true);
	}

	/// <summary>
	/// A level is open when it is at most one past the cleared count. With LevelsCleared at 3, num
	/// 4 is accepted and num 5 is ignored, leaving the highlight and the current level unchanged.
	/// An accepted num lights only the circle of button num - 1.
	/// </summary>
	public void levelSelected(int num)
	{
		if (PlayerPrefs.GetInt ("LevelsCleared", 0) + 1 >= num) 
		{
			for (int i = 0; i < levelBtns.Length; i++) 
			{
				if (i != num - 1) 
				{
					levelBtns [i].selectedCircle.SetActive (false);
				} 
				else 
				{
					levelBtns [i].selectedCircle.SetActive (true);
				}
			}
			Globals.currentLevelNumber = num;
		}
	}

	public void OpenTAGStore()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");

	}

   /// <summary>
   /// Each of the four recognised names opens its own store page; any other name does nothing.
   /// </summary>
   public void ReDirectToGame(string name)
    {
		if (name.Equals ("SuperHero")) 
		{
            Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gamestudio.superhero");
		}

        if (name.Equals("PrisonEscapeV3"))
        {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gamestudio.prisonescape.v3");
        }

        if (name.Equals("PrisonEscapeV2"))
        {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gamestudio.prisonescape.v2");
        }

        if (name.Equals("NavyGunner"))
        {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gamestudio.navygunner");
        }

    }

	/// <summary>
	/// The loading screen is shown first and stays up while the scene loads asynchronously. The
	/// name must match a scene included in the build.
	/// </summary>
	public void StartGame()
	{
		loadingScreen.SetActive (true);

		if (AdsManager.Instance) 
		{
			AdsManager.Instance.HideBanner ();
			AdsManager.Instance.OnLoading ();
		}
		SoundController.Instance.PlayClickSound ();
		SceneManager.LoadSceneAsync ("Gameplay");

	}

	public void ExitClicked()
	{
		SoundController.Instance.PlayClickSound ();

		exitPanel.SetActive (true);

		if (AdsManager.Instance) 
		{
			AdsManager.Instance.OnExitScreen ();
			AdsManager.Instance.SetEvent ("Game_Exit");
		}


	}

	public void BackFromLevelSelection()
	{
		SoundController.Instance.PlayClickSound ();
		mainMenuScreen.SetActive (true);
		levelSelectionScreen.SetActive (false);
	}

	public void MoreGamesClicked()
	{
		SoundController.Instance.PlayClickSound ();

		if (AdsManager.Instance) 
		{
			AdsManager.Instance.SetEvent ("More_Games");
		}

		moreGamesPanel.SetActive (true);
	}

	public void ExitYesClicked()
	{
		SoundController.Instance.PlayClickSound ();
		Application.Quit ();
	}

	public void ExitNoClicked()
	{
		SoundController.Instance.PlayClickSound ();
		exitPanel.SetActive (false);
	}
}
