/*
 * Persists player cash, gold, selected player, play time and kill counts in PlayerPrefs through
 * static methods. Each update adds its delta to the stored value and raises a static event with
 * the new total. Getters seed a missing key on first read: 5000 cash, 50 gold, and 0 for time and
 * kills. Cash and gold are floored at zero, while time and kills are not. Start adds zero to cash,
 * gold and both kill counts, which seeds defaults and broadcasts current totals to listeners
 * already subscribed.
 */
using UnityEngine;

public class EventHandlers : MonoBehaviour
{

    private const string totalCashString = "TotalCash";
    private const string totalGoldString = "TotalGold";

    public delegate void PlayerTotalCash(int totalCash);
    public static event PlayerTotalCash OnCashUpdated;

    public delegate void PlayerTotalGold(int totalCash);
    public static event PlayerTotalGold OnGoldUpdated;

    public delegate void PlayerSelected(string playerName);
    public static event PlayerSelected OnPlayerChanged;


    public delegate void PlayerGameTime(float playerName);
    public static event PlayerGameTime OnGameTimeUpdated;


    public delegate void PlayerKillsCivilians(int CivKills);
    public static event PlayerKillsCivilians OnKillsUpdatedCivilians;

    public delegate void PlayerKillsCGangster(int GangsterKills);
    public static event PlayerKillsCGangster OnKillsUpdatedGangster;

    void Start()
    {
        updateCash(0);
        updateGold(0);
        UpdateCivilianKills(0);
        UpdateGangsterKills(0);
    }

    public static void updateCash(int Value)
    {
        // Reading through getTotalCash means the first update starts from 5000, so
        // updateCash(-250) on a fresh install stores 4750.
        PlayerPrefs.SetInt(totalCashString, getTotalCash() + Value);
        // A negative result, such as 100 minus a 250 fine, is reset to 0 before listeners hear the
        // total.
        if (PlayerPrefs.GetInt(totalCashString) < 0)
        {
            PlayerPrefs.SetInt(totalCashString, 0);
        }
        // Listeners receive the value read back from PlayerPrefs, which is the clamped total.
        if (OnCashUpdated != null)
        {
            OnCashUpdated(getTotalCash());
        }
    }


    public static void updateGold(int Value)
    {
        PlayerPrefs.SetInt(totalGoldString, getTotalGold() + Value);
        if (PlayerPrefs.GetInt(totalGoldString) < 0)
        {
            PlayerPrefs.SetInt(totalGoldString, 0);
        }
        if (OnGoldUpdated != null)
        {
            OnGoldUpdated(getTotalGold());
        }
    }

    public static int getTotalCash()
    {
        if (!PlayerPrefs.HasKey(totalCashString))
        {
            // The default is written, not just returned, so HasKey is true from then on and later
            // reads skip this branch.
            PlayerPrefs.SetInt(totalCashString, 5000);
            return PlayerPrefs.GetInt(totalCashString);
        }
        else
        {
            return PlayerPrefs.GetInt(totalCashString);
        }
    }

    public static int getTotalGold()
    {
        if (!PlayerPrefs.HasKey(totalGoldString))
        {
            PlayerPrefs.SetInt(totalGoldString, 50);
            return PlayerPrefs.GetInt(totalGoldString);
        }
        else
        {
            return PlayerPrefs.GetInt(totalGoldString);
        }
    }


    public static void updatePlayer(string playerName)
    {
        PlayerPrefs.SetString("SelectedPlayer", playerName);
        if (OnPlayerChanged != null)
        {
            OnPlayerChanged(getPlayerSelected());
        }
    }


    public static string getPlayerSelected()
    {
        // Returns the PlayerPrefs default, an empty string, when no player has been selected yet.
        return PlayerPrefs.GetString("SelectedPlayer");
    }



    public static void UpdateGameTime(float time)
    {
        // Accumulates rather than overwrites, so callers pass elapsed seconds and the stored value
        // is the running total.
        PlayerPrefs.SetFloat("GameTime", getGameTime() + time);

        if (OnGameTimeUpdated != null)
        {
            OnGameTimeUpdated(getGameTime());
        }
    }


    public static float getGameTime()
    {
        if (!PlayerPrefs.HasKey("GameTime"))
        {
            PlayerPrefs.SetFloat("GameTime", 0);
            return 0;
        }
        else
        {
            return PlayerPrefs.GetFloat("GameTime");
        }
    }


    public static void UpdateCivilianKills(int kill)
    {
        // No floor here, so a negative argument can drive the stored count below zero.
        PlayerPrefs.SetInt("Kills_Civilians", getCiviliansKills() + kill);
        if (OnKillsUpdatedCivilians != null)
        {
            OnKillsUpdatedCivilians(getCiviliansKills());
        }
    }

    public static int getCiviliansKills()
    {
        if (!PlayerPrefs.HasKey("Kills_Civilians"))
        {
            PlayerPrefs.SetInt("Kills_Civilians", 0);
            return 0;
        }
        else
        {
            return PlayerPrefs.GetInt("Kills_Civilians");
        }
    }


    public static void UpdateGangsterKills(int kill)
    {
        PlayerPrefs.SetInt("Kills_Gangster", getGangsterKills() + kill);
        if (OnKillsUpdatedGangster != null)
        {
            OnKillsUpdatedGangster(getGangsterKills());
        }
    }

    public static int getGangsterKills()
    {
        if (!PlayerPrefs.HasKey("Kills_Gangster"))
        {
            PlayerPrefs.SetInt("Kills_Gangster", 0);
            return 0;
        }
        else
        {
            return PlayerPrefs.GetInt("Kills_Gangster");
        }
    }

}
