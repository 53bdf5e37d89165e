using UnityEngine;

/// <summary>
/// A gift in the world; the player's touch collects it once, its cash goes to the player and it
/// disappears.
/// </summary>
public class GiftCollecter : MonoBehaviour
{
    public int cash = 100;
    public bool isCollected;

    public void CollectGift()
    {
        isCollected = true;
        EventHandlers.updateCash(cash);
        Destroy(gameObject);
    }
}
