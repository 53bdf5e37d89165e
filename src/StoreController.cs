/*
 * Store screen that starts purchases through AdsManager. While enabled, it applies their results
 * to PlayerPrefs the same way the main menu does.
 */
using UnityEngine;
using System;

public class StoreController : MonoBehaviour 
{

	void OnEnable()
	{
		if (AdsManager.Instance)
			AdsManager.Instance.OnItemPurchased += PurchaseProducts;
	}

	void OnDisable()
	{
		if (AdsManager.Instance)
			AdsManager.Instance.OnItemPurchased -= PurchaseProducts;
	}

	/// <summary>
	/// A successful "remove_ads" sets RemoveAds, and a successful "unlock_all" sets LevelsCleared
	/// to 15; other results are ignored.
	/// </summary>
	void PurchaseProducts(bool result, string sku)
	{
		if (result &&  sku.Equals("remove_ads"))
		{
			PlayerPrefs.SetString ("RemoveAds", "true");
			if (AdsManager.Instance) 
			{
				AdsManager.Instance.SetEvent ("In App Purchased" + sku);
			}
		}

		if (result && sku.Equals("unlock_all"))
		{
			PlayerPrefs.SetInt("LevelsCleared",15);
			if (AdsManager.Instance) 
			{
				AdsManager.Instance.SetEvent ("In App Purchased" + sku);
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
	}


	public void ItemPurchase(string sku)
	{
		if (AdsManager.Instance) 
		{
			AdsManager.Instance.PurchaseProduct (sku);
		}
	}

	public void CloseStore()
	{
		SoundController.Instance.PlayClickSound ();
		// Deactivating this object runs OnDisable, which detaches the purchase handler.
		gameObject.SetActive (false);
	}

}
