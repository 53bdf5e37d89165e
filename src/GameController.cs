using System;
using UnityEngine;

/// <summary>
/// The scene's game controller, reached through instance: the player, the scene references, the
/// special enemies alive and the level progression.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public enum CharacterType
    {
        Commando,
        Terrorist
    }

    public GameObject player;
    public ReferenceClass RefClass = new ReferenceClass();
    public UIClass ui = new UIClass();

    [Header("--------Enemies-------")]
    public int totalCommandoCount;
    public int totalTerroristCount;

    void Awake()
    {
        instance = this;
    }

    public void SetTerroristCount()
    {
        totalTerroristCount++;
    }

    public void EnemyDead(CharacterType type)
    {
        if (type.Equals(CharacterType.Commando))
        {
            totalCommandoCount--;
        }
        else
        {
            totalTerroristCount--;
        }
    }

    public int GetTotalCash()
    {
        return EventHandlers.getTotalCash();
    }

    /// <summary>
    /// Adds the value to the saved cash (negative to spend); EventHandlers floors it at 0 and
    /// raises the cash event.
    /// </summary>
    public void SetTotalCash(int value)
    {
        EventHandlers.updateCash(value);
    }

    /// <summary>
    /// Marks the level being played as cleared (never lowering "LevelsCleared") and moves on to the
    /// next one.
    /// </summary>
    public void SetNextMission()
    {
        if (Globals.currentLevelNumber > PlayerPrefs.GetInt("LevelsCleared", 0))
        {
            PlayerPrefs.SetInt("LevelsCleared", Globals.currentLevelNumber);
        }
        Globals.currentLevelNumber++;
    }

    [Serializable]
    public class ReferenceClass
    {
        public TouchPad touchPad;
        public MissionWeaponStore missionWeaponStore;               //the store the player last entered
        public MissionManager MissionManager;
    }

    [Serializable]
    public class UIClass
    {
        public GameObject storePermission;                          //asks to enter the weapon store
    }
}
