/*
 * Pause panel: while enabled it stops game time, loads the saved sensitivity into the slider and
 * binds Yes to leave the mission and load the main menu and No to close the panel; disabling
 * restores time scale 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayPause : MonoBehaviour {

	public Button NoBtn;
	public Button YesBtn;

	public Text TitleTxt;
	public Text DescriptionTxt;
	public Slider SensSlider;
	public Text SensTxt;

	[Range(5,10)]
	public float SensValue = 5;

	void OnEnable()
	{
		Time.timeScale = 0;
		SensSlider.value = PlayerPrefs.GetFloat("MouseSensitivity");
		SensValue = SensSlider.value;
		YesBtn.onClick.RemoveAllListeners ();
		YesBtn.onClick.AddListener (() => { LeaveThisMission (); GoToMainMenu (); });
		NoBtn.onClick.RemoveAllListeners ();
		NoBtn.onClick.AddListener (() => ClosePanel ());
	}
	void OnDisable()
	{
		Time.timeScale = 1;
	}
	private void LeaveThisMission()
	{
		GameManager.Instance.ResetMissionState();
		AdsManager.Instance.HideBanner();
	}

	void GoToMainMenu()
	{
		// Without the loading prefab the panel stays open, yet the mission was already reset by
		// LeaveThisMission.
		if(Resources.Load ("LoadingPanel") == null)
		{
			print ("Please Check the prefab , it is available or not , or have changed the name of the prefab");
			return; 
		}
		GameObject SceenLoadPrefab = Instantiate(Resources.Load ("LoadingPanel")) as GameObject; 
		SceenLoadPrefab.transform.SetParent(transform.root,false);  
		SceenLoadPrefab.GetComponent<SceneLoading>().OpenScene("MainMenu"); 
		// Disabling the panel sets time scale back to 1 through OnDisable while the loader opens
		// the scene.
		ClosePanel();
	} 
	/// <summary>
	/// Called with the slider value; saves it and pushes it into the camera and, when present, the
	/// touch pad.
	/// </summary>
	public void UpdateSensTxt(float Value)
	{ 
		SensTxt.text = Value.ToString ("0.0");
		SensValue = Value;
		PlayerPrefs.SetFloat("MouseSensitivity",Value);
		vThirdPersonCamera.instance._userSenstivity = Value;
        if (GameController.instance.RefClass.touchPad != null)
        {
            GameController.instance.RefClass.touchPad.UpdateSensitivity();
        }
	}
	void ClosePanel()
	{
		gameObject.SetActive(false);
	}
}
