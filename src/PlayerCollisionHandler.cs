/*
 * Reacts to the player's trigger contacts by checking which component the touched object carries
 * and calling into it. The branches form an else-if chain in a fixed order (weapon store, gift,
 * door, lower ground), so an object with several of these components is handled only by the first.
 * Entering a weapon store records it on GameController.instance.RefClass and may show the store
 * prompt, and leaving any store hides that prompt.
 */
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour 
{

	// Use this for initialization
	void Start ()
	{

		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.GetComponent<MissionWeaponStore> ()) 
		{
			MissionWeaponStore weaponStore = col.gameObject.GetComponent<MissionWeaponStore> ();
			print ("working");
			GameController.instance.RefClass.missionWeaponStore = weaponStore;

			// The prompt opens only when it is not already shown and this store has not been
			// purchased.
			if (!GameController.instance.ui.storePermission.activeInHierarchy && !weaponStore.isPurchased) {
				GameController.instance.ui.storePermission.SetActive (true);
			}
		} 

		else if (col.gameObject.GetComponent<GiftCollecter> ()) 
		{
			GiftCollecter giftCollecter = col.gameObject.GetComponent<GiftCollecter> ();

			if (giftCollecter) 
			{
				// The isCollected check keeps a gift from being collected twice on repeated
				// entries.
				if (!giftCollecter.isCollected) 
				{
					giftCollecter.CollectGift ();
				}
			}
		}

		else if (col.gameObject.GetComponent<AutomaticDoorSystem> ()) 
		{
			AutomaticDoorSystem automaticDoor = col.gameObject.GetComponent<AutomaticDoorSystem> ();

			if (automaticDoor) 
			{
				// Opens the door only when its state is not already Open.
				if (!automaticDoor.door.Equals (AutomaticDoorSystem.Door.Open)) 
				{
					automaticDoor.OpenDoor ();
				}
			}
		}

		else if (col.gameObject.GetComponent<LowerGround> ()) 
		{
			LowerGround lowerGround = col.gameObject.GetComponent<LowerGround> ();

			if (lowerGround) 
			{
				lowerGround.OnLowerGround ();
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.GetComponent<MissionWeaponStore> ()) {
			if (GameController.instance.ui.storePermission.activeInHierarchy) {
				GameController.instance.ui.storePermission.SetActive (false);
			}
		}
	}

	public void CollectionOfGift(GiftCollecter collect)
	{
	}

}
