/*
 * Plays a storekeeper's hand-over of a bought item. GetItem stores the weapon type, whether it is
 * a gun or ammo, and the buyer's spawned object, then sets the animator's Item bool. PickItem
 * shows the keeper's matching display item. DropItem hides it, activates the buyer's object and
 * clears the bool, so both depend on GetItem having run first.
 */
using UnityEngine;
using VALSANO;
public class StoreKeeper : MonoBehaviour {


    [System.Serializable]
    public class StoreItem
    {
        public string name;
        public WeaponType weaponType;
        public GameObject gun;
        public GameObject ammo;
    }

    public WeaponType currentWeaponType;
    public Weapon currentWeapon;

    Animator storeKeeperAnimator;

    private const string animatorItem = "Item";

    public StoreItem[] storeItem;

    GameObject userItem;

	// Use this for initialization
	void Start () {

        // The animator is looked up only in Start, so a GetItem call before Start would find it
        // null.
        if (storeKeeperAnimator == null)
        {
            storeKeeperAnimator = GetComponent<Animator>();
        }

	}

    public void GetItem(WeaponType _type, Weapon _weapon, GameObject _userItem)
    {
        currentWeapon = _weapon;
        currentWeaponType = _type;
        userItem = _userItem;
        storeKeeperAnimator.SetBool(animatorItem, true);
    }

    public void PickItem()
    {
        print("Pick");

        foreach(StoreItem _storeItem in storeItem)
        {
            // Every entry whose weaponType matches is affected, not only the first; Weapon.Gun
            // toggles gun, any other value toggles ammo.
            if (_storeItem.weaponType.Equals(currentWeaponType))
            {
                if (currentWeapon.Equals(Weapon.Gun))
                {
                    _storeItem.gun.SetActive(true);
                }
                else
                {
                    _storeItem.ammo.SetActive(true);

                }
            }

        }
    }
    public void DropItem()
    {
        print("Drop");

        foreach (StoreItem _storeItem in storeItem)
        {
            if (_storeItem.weaponType.Equals(currentWeaponType))
            {
                if (currentWeapon.Equals(Weapon.Gun))
                {
                    _storeItem.gun.SetActive(false);
                }
                else
                {
                    _storeItem.ammo.SetActive(false);

                }
                // If no entry matches currentWeaponType, the buyer's object stays hidden and the
                // Item bool stays true.
                userItem.SetActive(true);
                storeKeeperAnimator.SetBool(animatorItem, false);
            }

        }

    }
}
