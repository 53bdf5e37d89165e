/*
 * Handles buying a mission weapon or its ammo. MissionWeaponStoreUI compares the price with
 * GameController's cash, passes the negated price to SetTotalCash and calls MissionWeaponStore
 * through RefClass. MissionWeaponStore spawns the matching prefab, hidden, at its show point and
 * hands it to StoreKeeper.GetItem, whose animation later reveals it. The UI closes itself after
 * every attempt and opens notEnoughCashPanel when cash is short.
 */
using UnityEngine;

public class MissionWeaponStore : MonoBehaviour
{
    [System.Serializable]
    public class WeaponStore
    {
        public string WeaponName = "enum type";
        public VALSANO.WeaponType weaponType;
        public GameObject gunPrefab;
        public GameObject ammoPrefab;
        public Transform gunShowPoint;
        public Transform ammoShowPoint;
    }

    public bool isPurchased = false;

    public StoreKeeper storeKeeper;
    public Transform cameraLookAt;
    public WeaponStore[] weaponStore;

    public void ShowGun(int index)
    {
        foreach (WeaponStore _store in weaponStore)
        {
            // The index is matched against the enum's numeric value, since an int-backed enum's
            // GetHashCode is its underlying value; index 2 spawns the entry whose weaponType has
            // value 2.
            if (index.Equals(_store.weaponType.GetHashCode()))
            {
                GameObject gun =
                        Instantiate(_store.gunPrefab,
                        _store.gunShowPoint.position,
                        _store.gunShowPoint.rotation);
                // Kept hidden until StoreKeeper.DropItem activates it at the end of the hand-over.
                gun.SetActive(false);
                storeKeeper.GetItem(_store.weaponType, VALSANO.Weapon.Gun, gun);
                // Set whenever an item is spawned; nothing in this class sets it back to false.
                isPurchased = true;
            }
        }
    }
    public void ShowAmmo(int index)
    {
        foreach (WeaponStore _store in weaponStore)
        {
            if (index.Equals(_store.weaponType.GetHashCode()))
            {
                GameObject ammo =
                         Instantiate(_store.ammoPrefab,
                         _store.ammoShowPoint.position,
                         _store.ammoShowPoint.rotation);
                ammo.SetActive(false);
                storeKeeper.GetItem(_store.weaponType, VALSANO.Weapon.Ammo, ammo);
                isPurchased = true;
            }
        }
    }
}

namespace VALSANO {
    using UnityEngine;
    using UnityEngine.UI;


public class MissionWeaponStoreUI : MonoBehaviour
{

    [System.Serializable]
    public class WeaponStoreUI
    {
        public string WeaponName = "enum type";
        public WeaponType weaponType;
        public int weaponPrice;
        public int ammoPrice;
        public Text weaponPriceText;
        public Text ammoPriceText;
    }

    public GameObject notEnoughCashPanel;
    public WeaponStoreUI[] weaponStoreUI;

    void Start()
    {
        UpdatePrice();
    }

    public void ShowGun(int index)
    {
        // The same index picks the price from weaponStoreUI and is matched to a WeaponType value
        // by MissionWeaponStore, so this array must follow WeaponType order. An index past the
        // array end throws before this check.
        if (weaponStoreUI[index] != null)
        {
            // The check uses <=, so exact cash is enough: a price of 100 with 100 cash buys.
            if (weaponStoreUI[index].weaponPrice <= GameController.instance.GetTotalCash())
            {
                GameController.instance.SetTotalCash(-weaponStoreUI[index].weaponPrice);
                GameController.instance.RefClass.missionWeaponStore.ShowGun(index);
            }
            else
            {
                notEnoughCashPanel.SetActive(true);

            }
            // Runs on both paths, so the store closes after a refused purchase as well.
            gameObject.SetActive(false);
        }
    }

    public void ShowAmmo(int index)
    {
        if (weaponStoreUI[index] != null)
        {
            if (weaponStoreUI[index].ammoPrice <= GameController.instance.GetTotalCash())
            {
                GameController.instance.SetTotalCash(-weaponStoreUI[index].ammoPrice);
                GameController.instance.RefClass.missionWeaponStore.ShowAmmo(index);
            }
            else
            {
                notEnoughCashPanel.SetActive(true);

            }
            gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Runs only from Start, so an ammoPrice of 50 shows as "Price : $50" and later price changes
    /// are not redrawn.
    /// </summary>
    void UpdatePrice()
    {
        foreach (WeaponStoreUI _store in weaponStoreUI)
        {
            if (_store.ammoPriceText != null)
            {
                _store.ammoPriceText.text = "Price : $" + _store.ammoPrice;
            }
            if (_store.weaponPriceText != null)
            {
                _store.weaponPriceText.text = "Price : $" + _store.weaponPrice;

            }
        }
    }
}
}
