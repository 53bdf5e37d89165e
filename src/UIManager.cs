using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gameplay HUD and the panels GameManager opens: offers, results, death, busted, police threat
/// and the incoming call.
/// </summary>
public class UIManager : MonoBehaviour
{
    [Header("--------Panels-------")]
    public MissionCall MissionReceived;
    public MissionCompleted MissionCompleted;
    public MissionFailed MissionFailed;
    public PlayerDeadUI playerDeadUI;
    public BustedPolice Busted;
    public PoliceFine PoliceThreat;
    public MissionCaller MissionCaller;                 //under its own call panel

    [Header("--------HUD-------")]
    public Text CashTxt;
    public Text CivilianKillsTxt;
    public Text TargetKillsTxt;
    public Text TimerTxt;
    public Text RideTimerTxt;
    public GameObject TimerHUD;                         //holds TimerTxt
    public GameObject KillsHUD;                         //holds TargetKillsTxt
    public GameObject RideTimerHUD;                     //holds RideTimerTxt
    public GameObject ShootBtn;
    public GameObject TankTouchPad;

    /// <summary>
    /// Cash changed through EventHandlers (store, fines, gifts) shows at once.
    /// </summary>
    void OnEnable()
    {
        EventHandlers.OnCashUpdated += UpdateCollectedCash;
    }
    void OnDisable()
    {
        EventHandlers.OnCashUpdated -= UpdateCollectedCash;
    }

    public void UpdateCollectedCash(int cash)
    {
        CashTxt.text = cash.ToString();
    }

    public void UpdateCivilianKills(int kills)
    {
        CivilianKillsTxt.text = kills.ToString();
    }

    public void UpdateTargetKills(int kills, int target)
    {
        TargetKillsTxt.text = kills + "/" + target;
    }

    public void setTimer(float time)
    {
        TimerTxt.text = FormatTime(time);
    }

    public void setBikeRideTimer(float totalTime, float rideTime, bool isRiding)
    {
        setRideTimer(totalTime, rideTime, isRiding);
    }

    public void setCarRideTimer(float totalTime, float rideTime, bool isRiding)
    {
        setRideTimer(totalTime, rideTime, isRiding);
    }

    /// <summary>
    /// Shows the riding time left; it turns red while the player is off the mission's vehicle.
    /// </summary>
    void setRideTimer(float totalTime, float rideTime, bool isRiding)
    {
        RideTimerTxt.text = FormatTime(Mathf.Max(totalTime - rideTime, 0));
        RideTimerTxt.color = isRiding ? Color.white : Color.red;
    }

    string FormatTime(float time)
    {
        TimeSpan ts = TimeSpan.FromSeconds(time);
        return string.Format("{0:D2}h {1:D2}m {2:D2}s", ts.Hours, ts.Minutes, ts.Seconds);
    }

    /// <summary>
    /// The meter shows while the threat is above 0; hiding it resets it.
    /// </summary>
    public void UpdatePoliceThreat(int level, int maxLevel)
    {
        if (level > 0)
        {
            PoliceThreat.gameObject.SetActive(true);
            PoliceThreat.maxThreatLevel = maxLevel;
            PoliceThreat.setThreatLevel(level);
        }
        else
        {
            PoliceThreat.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The caller's buttons hide both its panel and itself, so both are switched here.
    /// </summary>
    public void ShowCaller(bool show)
    {
        MissionCaller.transform.parent.gameObject.SetActive(show);
        MissionCaller.gameObject.SetActive(show);
    }

    public void enableShootBtn(bool enable)
    {
        ShootBtn.SetActive(enable);
    }

    public void ShowTankTouchPad(bool show)
    {
        TankTouchPad.SetActive(show);
    }

    /// <summary>
    /// Shows the HUD parts of the accepted mission's kind.
    /// </summary>
    public void UpdateHUDUI(MissionPoint missionPoint)
    {
        MissionPoint.LevelType type = missionPoint.typeOfLevel;
        TimerHUD.SetActive(type == MissionPoint.LevelType.Ultimate_Killing || type == MissionPoint.LevelType.Kill_Gangsters);
        KillsHUD.SetActive(type == MissionPoint.LevelType.Kill_Gangsters);
        RideTimerHUD.SetActive(type == MissionPoint.LevelType.Bike_Steeling_Roaming || type == MissionPoint.LevelType.Vehicle_Steeling_Roaming);
    }

    public void ResetUI()
    {
        TimerHUD.SetActive(false);
        KillsHUD.SetActive(false);
        RideTimerHUD.SetActive(false);
    }
}
