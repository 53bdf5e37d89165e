/*
 * Configures and runs a pop-up dialog. A caller fills it through one of the SetPopUpDetails
 * overloads, and the popUpName it passes becomes the GameObject's name, which later decides what
 * the positive button does. Start wires both buttons to callbacks that act on that name and then
 * destroy the pop-up. The remove-ads path hands a purchase to AdsManager and waits on its
 * OnItemPurchased event to store the result in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogBox : MonoBehaviour 
{
	public Text headingText;
	public Text instructionText;
	public Image displayImage;

	public Button positiveButton;
	public Button negativeButton;

	/// <summary>
	/// When set, Start schedules the pop-up's destruction two seconds later, whether or not a
	/// button has been pressed.
	/// </summary>
	public bool autoDestroy;
	// Use this for initialization
	void Start() 
	{
		positiveButton.onClick.AddListener (()=> 
			{
				PositiveButtonCallBack();
			});

		negativeButton.onClick.AddListener (()=> 
			{
				NegativeButtonCallBack();
			});

		if(autoDestroy)
		{
			Destroy (gameObject, 2f);
		}

	}

	/// <summary>
	/// Two-button form. With no sprite, the image is hidden and the heading and instruction move to
	/// x = 0 while keeping their y, so the text is centred in the space the image left. The Vector3
	/// is narrowed to the Vector2 anchoredPosition, dropping its z.
	/// </summary>
	public void SetPopUpDetails(string popUpName,string heading,string positiveButtonText,
		string negativeButtonText, string instruction,Sprite image)
	{
		gameObject.name = popUpName;
		headingText.text = heading;
		if (image != null)
		{
			displayImage.overrideSprite = image;
			displayImage.SetNativeSize ();
		}
		else
		{
			displayImage.gameObject.SetActive(false);
			instructionText.rectTransform.anchoredPosition = new Vector3 (0, instructionText.rectTransform.anchoredPosition.y, 0);
			headingText.rectTransform.anchoredPosition = new Vector3 (0, headingText.rectTransform.anchoredPosition.y, 0);
		}
		instructionText.text = instruction;

		positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
		negativeButton.GetComponentInChildren<Text>().text = negativeButtonText;
	}

	/// <summary>
	/// One-button form: the negative button is hidden and the positive button moves to x = 0,
	/// keeping its y, so it sits centred on its own.
	/// </summary>
	public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText,
		string instruction, Sprite image)
	{
		gameObject.name = popUpName;
		headingText.text = heading;
		instructionText.text = instruction;
		if (image != null)
		{
			displayImage.overrideSprite = image;
			displayImage.SetNativeSize ();
		}
		else
		{
			displayImage.gameObject.SetActive(false);
			instructionText.rectTransform.anchoredPosition = new Vector3 (0, instructionText.rectTransform.anchoredPosition.y, 0);
			headingText.rectTransform.anchoredPosition = new Vector3 (0, headingText.rectTransform.anchoredPosition.y, 0);
		}

		negativeButton.gameObject.SetActive (false);
		positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
		positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
	}

	/// <summary>
	/// Heading-only form: it also hides the instruction text, which the no-image branch may already
	/// have moved.
	/// </summary>
	public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText,
		Sprite image)
	{
		gameObject.name = popUpName;
		headingText.text = heading;
		if (image != null)
		{
			displayImage.overrideSprite = image;
			displayImage.SetNativeSize ();
		}
		else
		{
			displayImage.gameObject.SetActive(false);
			instructionText.rectTransform.anchoredPosition = new Vector3 (0, instructionText.rectTransform.anchoredPosition.y, 0);
			headingText.rectTransform.anchoredPosition = new Vector3 (0, headingText.rectTransform.anchoredPosition.y, 0);
		}

		instructionText.gameObject.SetActive (false);
		negativeButton.gameObject.SetActive (false);
		positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
		positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
	}

	void PositiveButtonCallBack()
	{
		// Matches the name given by SetPopUpDetails; any other name only closes the pop-up.
		switch (gameObject.name) 
		{
		case "RateUsPopUp":
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
			PlayerPrefs.SetString ("RateUsClicked", "true");
			break;
		case "RemoveAdsPopUp":
			if (AdsManager.Instance) 
			{
				// Subscribing before PurchaseProduct is called means a result raised during that
				// call is still received.
				AdsManager.Instance.OnItemPurchased += Instance_OnPurchaseSucceedCallBack;
				AdsManager.Instance.PurchaseProduct ("remove_ads");
			}
			break;
		}


		Destroy (gameObject);
    }

	void NegativeButtonCallBack()
	{
		// Both named cases do nothing, so for every name the negative button just closes the
		// pop-up.
		switch (gameObject.name) 
		{
		case "RateUsPopUp":
			break;
		case "RemoveAdsPopUp":
			break;
		}

		Destroy (gameObject);
	}

	void Instance_OnPurchaseSucceedCallBack (bool result, string sku)
	{
		// Only a successful "remove_ads" result stores the flag and detaches this handler; any
		// other result leaves it attached.
		if (result && sku == "remove_ads") 
		{
			PlayerPrefs.SetString ("RemoveAds", "true");
			AdsManager.Instance.OnItemPurchased -= Instance_OnPurchaseSucceedCallBack;
		} 
	}
}
