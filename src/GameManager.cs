/*
 * Runs the mission loop of a gameplay scene through a static instance. A mission point calls one
 * of the _start methods, which picks a random Level of that kind, remembers the point and shows
 * the offer; AcceptedMission then copies the Level's time and target, spawns its prefab under the
 * first child and hides all mission points. Update counts time down for killing missions or ride
 * time up for riding missions, and when time runs out or the kill target is met,
 * CheckStatusOfMission shows success or failure and ResetMissionState clears counters, police and
 * UI. Between missions Update times the next incoming mission call.
 */
using UnityEngine;
using System.Collections.Generic;
using AldeVia;
using System;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Only the first Awake assigns this; a later instance stays alive in the scene with build
	/// index 1 and runs Start itself, and in any other scene it is destroyed.
	/// </summary>
	public static GameManager Instance;
	public enum GameStates
	{
		Normal,Mission
	};
	public GameStates GameStatus;
	private bool isOnMission = false;
	/// <summary>
	/// Remaining seconds for killing missions; required ride seconds for riding missions, which
	/// RideTime counts up toward.
	/// </summary>
	public float CurrentTime = 0;
    public float RideTime = 0;
    public int totalTarget = 0;
    private int totalCash = 0;
    private int totalCivilianKills = 0;
    /// <summary>
    /// Raised by civilian kills while police apply; from 3 upward police vehicles are called.
    /// </summary>
    private int ThreatLevel = 0;
    /// <summary>
    /// Filled in Start with every child of MissionInventory; MissionPoints switches them all
    /// together.
    /// </summary>
    [HideInInspector]
    public List<GameObject> TotalMissions = new List<GameObject>();

    private bool isPoliceActivated = false;
    private int totalTargetKills = 0;

    /// <summary>
    /// Replaced by a reference to an entry of one of the per-type Level arrays when a mission point
    /// offers a mission.
    /// </summary>
    [Space(10)]
    [Header("	Missions")]
    public Level CurrentMission = new Level();
    /// <summary>
    /// Seconds until the next mission call; Update counts it down between missions, and accept,
    /// decline and reset add to it or set it.
    /// </summary>
    public float NewMissionCallTime = 10;
    private bool timesUP = false;
    public UIManager uiManager;


    public GameObject PlayerPreb;
    public Transform[] RandomPlayerPositions;
    public Transform MissionInventory;
    public Level[] UltimateKills;
    private CarComponents PlayerVehicle;
    private MissionPoint MissionTakenPoint;
    private int selected;
    public Level[] GangsterKills;
    public Level[] Bike_Roaming;
    private bool isOnRide_Bike = false;
    public Level[] Vehicle_Roaming;
    private bool isOnRide_Car = false;
    public GameObject ActionBtn;

    public Level getCurrentMissionSelected()
    {
        return CurrentMission;
    }
    /// <summary>
    /// The shoot button follows value for every vehicle, while the touch pad is shown or hidden
    /// only for a tank.
    /// </summary>
    public void SetPlayerVehicle(CarComponents vehicle, bool value = true)
    {
        PlayerVehicle = vehicle;
        uiManager.enableShootBtn(value);
        if (vehicle.myVehicle.Equals(CarComponents.vehicleType.Tank))
        {
            uiManager.ShowTankTouchPad(value);
        }
    }
    public void FirePlayerVehicle()
    {
        if (PlayerVehicle!=null && PlayerVehicle.haveWeapon())   PlayerVehicle.Fire();
    }
    /// <summary>
    /// Each _start method follows the same steps: ignored during a running mission, it picks a
    /// random Level of its kind (int Random.Range excludes the upper bound, so the index stays
    /// inside the array), shows the offer with the setMission overload for that kind, and keeps the
    /// mission point whose typeOfLevel Update and CheckStatusOfMission later branch on.
    /// </summary>
    public void _startUltimateKills(MissionPoint MP)
    {
        if (!isMissionOn())
        {
            selected = UnityEngine.Random.Range(0, UltimateKills.Length);
            CurrentMission = UltimateKills[selected];
            uiManager.MissionReceived.setMission(true);
            uiManager.MissionReceived.setMission(CurrentMission.getObjective(), CurrentMission.getReward(), CurrentMission.getTime());
            MissionTakenPoint = MP;
        }
    }
    public void _startGangsterKills(MissionPoint MP)
    {
        if (!isMissionOn())
        {
            selected = UnityEngine.Random.Range(0, GangsterKills.Length);
            CurrentMission = GangsterKills[selected];
            uiManager.MissionReceived.setMission(true);
            uiManager.MissionReceived.setMission(CurrentMission.getObjective(), CurrentMission.getReward(), CurrentMission.getTime(),CurrentMission.getTotalTarget());
            MissionTakenPoint = MP;
            // Shows 0 kills out of this Level's target before the mission is accepted.
            uiManager.UpdateTargetKills(0, CurrentMission.getTotalTarget());
        }
    }
    public void _startBike_Roaming(MissionPoint MP)
    {
        if (!isMissionOn())
        {
            selected = UnityEngine.Random.Range(0, Bike_Roaming.Length);
            CurrentMission = Bike_Roaming[selected];
            uiManager.MissionReceived.setMission(true);
            uiManager.MissionReceived.setMission(CurrentMission.getObjective(), CurrentMission.getReward(), CurrentMission.getTime(),"Bike Driving");
            MissionTakenPoint = MP;
        }
    }
    public void _startVehicle_Roaming(MissionPoint MP)
    {
        if (!isMissionOn())
        {
            selected = UnityEngine.Random.Range(0, Vehicle_Roaming.Length);
            CurrentMission = Vehicle_Roaming[selected];
            uiManager.MissionReceived.setMission(true);
            uiManager.MissionReceived.setMission(CurrentMission.getObjective(), CurrentMission.getReward(), CurrentMission.getTime(), "Vehicle Driving");
            MissionTakenPoint = MP;
        }
    }
    void Awake()
    {
        if (Instance == null) Instance = this;
        else if (Application.loadedLevel == 1)
        {
            Start();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        // Gives a default sensitivity of 2 on first run; GameplayPause reads this key when it
        // opens.
        if(!PlayerPrefs.HasKey("MouseSensitivity")) PlayerPrefs.SetFloat("MouseSensitivity", 2.0f);
        if (GameController.instance)
        {
            // When a GameController exists, its player replaces the inspector prefab that
            // RecoverPlayer passes on.
            PlayerPreb = GameController.instance.player;
        }
    }
    void Start () {

        // Looks up the UI, collects the mission points and shows the saved cash; AcceptedMission,
        // ResetMissionState and the UI updates all depend on uiManager found here.
        uiManager = FindObjectOfType<UIManager>();
        for(int i = 0; i < MissionInventory.childCount; i++)
        {
            TotalMissions.Add(MissionInventory.GetChild(i).gameObject);
        }

        uiManager.UpdateCollectedCash(PlayerPrefs.GetInt("TotalCash"));
        int rand = UnityEngine.Random.Range(0, RandomPlayerPositions.Length);

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayGamePlaySound();
        }
    }
	public bool isMissionOn()
	{
		return isOnMission;
	}

	public void PlayerDead()
	{
		if(uiManager)
		{
			uiManager.playerDeadUI.gameObject.SetActive(true);
			uiManager.playerDeadUI.setDetails("You may recover from here by paying recovery fee",500);
		}
	}
	public void PlayerBusted()
	{
		uiManager.Busted.gameObject.SetActive(true);
		uiManager.Busted.setDetails("You are captured by the police, you may free yourself by paying the following fine",650);
	}
	public void RecoverPlayer()
	{
        FindObjectOfType<Invector.vGameController>().RecoverPlayer(PlayerPreb);
	}

	/// <summary>
	/// Counts a civilian kill and raises the threat only in normal play or in a mission whose Level
	/// sets activatePolice. Threat is shown out of 3; from 3 on police vehicles are activated with
	/// ThreatLevel % 3, e.g. threat 3 passes 0, 4 passes 1, 5 passes 2. The threat step runs only
	/// with a uiManager, while the saved lifetime counter grows in every case.
	/// </summary>
	public void UpdateCivilianKills()
	{
        totalCivilianKills++;
		if(uiManager) {uiManager.UpdateCivilianKills(totalCivilianKills);}
        if (CurrentMission.activatePolice || GameStatus.Equals(GameStates.Normal))
        {
            ThreatLevel++;
            if (uiManager)
            {
                uiManager.UpdatePoliceThreat(ThreatLevel, 3);

                if(ThreatLevel >= 3)
                {
                    int value = ThreatLevel % 3;
                    FindObjectOfType<CreateAI>().ActivatePoliceVehicle(value);
                    setPoliceStatus(true);
                }
            }
        }
        PlayerPrefs.SetInt("Kills_Civilians", PlayerPrefs.GetInt("Kills_Civilians") + 1);
    }
    /// <summary>
    /// Each gangster kill counts toward the target, and once the count reaches totalTarget the
    /// mission is judged at once, without waiting for the timer.
    /// </summary>
    public void UpdateGangsterKills()
    {
        totalTargetKills++;
        if (uiManager)
        {
            uiManager.UpdateTargetKills(totalTargetKills, totalTarget);
        }
        if(totalTargetKills >= totalTarget)
        {
            CheckStatusOfMission();
        }
        PlayerPrefs.SetInt("Kills_Gangster", PlayerPrefs.GetInt("Kills_Gangster") + 1);
    }
    /// <summary>
    /// At most one ride flag is true; a type other than Car or Bike clears both.
    /// </summary>
    public void setOnRiding(bool ride,string type)
    {
        if (type.Equals("Car"))
        {
            isOnRide_Car = ride;
            isOnRide_Bike = false;
        }
        else if (type.Equals("Bike"))
        {
            isOnRide_Bike = ride;
            isOnRide_Car = false;
        }
        else
        {
            isOnRide_Bike = isOnRide_Car = false;
        }
    }
    public MissionPoint getMissionTakenPoint()
    {
        return MissionTakenPoint;
    }
    public void ShowActionBtn(bool active)
    {
        ActionBtn.SetActive(active);
    }
	void Update()
	{
		if(isOnMission && !timesUP)
		{
            // Riding missions: ride time grows only while riding the matching vehicle kind, so
            // with CurrentTime 120 the mission is judged after 120 seconds of riding in total,
            // breaks not counted.
            if(MissionTakenPoint.typeOfLevel == MissionPoint.LevelType.Bike_Steeling_Roaming || MissionTakenPoint.typeOfLevel == MissionPoint.LevelType.Vehicle_Steeling_Roaming)
            {
                if (MissionTakenPoint.typeOfLevel == MissionPoint.LevelType.Bike_Steeling_Roaming ? isOnRide_Bike : isOnRide_Car) RideTime += Time.deltaTime;

                if (uiManager)
                {
                    if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Bike_Steeling_Roaming))
                    {
                        uiManager.setBikeRideTimer(CurrentTime, RideTime,isOnRide_Bike);
                    }
                    else if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Vehicle_Steeling_Roaming))
                    {
                        uiManager.setCarRideTimer(CurrentTime, RideTime, isOnRide_Car);
                    }
                }

                if(RideTime >= CurrentTime)
                {
                    if (uiManager) { CheckStatusOfMission(); }
                    // Set after the check, so it stays true after ResetMissionState until
                    // AcceptedMission clears it.
                    timesUP = true;
                }
            }
            else if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Ultimate_Killing) || MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Kill_Gangsters))
            {
                // Killing missions count down; below zero the time is clamped to 0 and the mission
                // judged, which fails Kill_Gangsters unless the target was already met.
                CurrentTime -= Time.deltaTime;

                if (CurrentTime < 0)
                {
                    CurrentTime = 0.0f;

                    if (uiManager) { CheckStatusOfMission(); }
                    timesUP = true;
                }

                if (uiManager)
                {
                    uiManager.setTimer(CurrentTime);
                }
            }
		}else if(!missionCall)
        {
            // Between missions, while no call is pending, the countdown runs; at zero the caller
            // panel opens and missionCall halts the countdown until accept, decline or reset
            // clears it.
            NewMissionCallTime -= Time.deltaTime;
            if(NewMissionCallTime <= 0)
            {
                missionCall = true;
                ShowNewMissionCall();
            }
        }
	}

    public void MissionPoints(bool isEnabled)
    {
        if(TotalMissions.Count > 0)
        {
            for(int i = 0; i < TotalMissions.Count; i++)
            {
                TotalMissions[i].SetActive(isEnabled);
            }
        }
    }
    #region New Mission Caller
    public bool missionCall = false;
    public void ShowNewMissionCall()
    {
        uiManager.ShowCaller(true);
    }
    /// <summary>
    /// The next call comes 240 seconds after accepting or 120 after declining, added to the current
    /// value, which is at or below zero once the caller has opened.
    /// </summary>
    public void acceptCall()
    {
        NewMissionCallTime += 240.0f;
        missionCall = false;
    }
    public void declineCall()
    {
        NewMissionCallTime += 120.0f;
        missionCall = false;
    }
    public void resetShowNewMissionCall()
    {
        NewMissionCallTime = 10.0f;
        missionCall = false;
        uiManager.ShowCaller(false);
    }
    #endregion
    /// <summary>
    /// Clears the per-mission counters, ride flags and police, reenables mission points, resets the
    /// UI and schedules the next call in 30 seconds.
    /// </summary>
    public void ResetMissionState()
	{
		isOnMission = false;
        if (!GameStatus.Equals(GameStates.Normal)) {
            GameStatus = GameStates.Normal;
        }

        ThreatLevel = totalTargetKills = totalCivilianKills = 0;
        CurrentTime = RideTime = 0.0f;
        isOnRide_Bike = isOnRide_Car = false;

        setPoliceStatus(false);
        MissionPoints(true);

        timesUP = false;
		uiManager.ResetUI();
        NewMissionCallTime = 30.00f;
        missionCall = false;

        
        // Remove Mission after mission is completed or failed..
        if (CurrentMission.getMissionPrefab() != null && transform.GetChild(0) && transform.GetChild(0).childCount > 0)
        {
            // Removes the first object under the holder child, where AcceptedMission parents the
            // spawned mission.
            Destroy(transform.GetChild(0).GetChild(0).gameObject);
        }
        
	}

	/// <summary>
	/// Copies time and target from CurrentMission and zeroes counters before isOnMission is set, so
	/// Update's first mission tick already sees the new values; CurrentMission and
	/// MissionTakenPoint come from a prior _start call.
	/// </summary>
	public void AcceptedMission()
	{
        CurrentTime = CurrentMission.getTime();
        totalCash = 0;
        totalTarget = CurrentMission.getTotalTarget();
        totalTargetKills = 0;
        totalCivilianKills = 0;

		isOnMission = true;
		timesUP = false;
		if(!GameStatus.Equals(GameStates.Mission)) {GameStatus = GameStates.Mission;}

        // Create Mission Here..
        if (CurrentMission.getMissionPrefab() != null)
        {
            GameObject mission = Instantiate(CurrentMission.getMissionPrefab());
            if (transform.GetChild(0))
            {
                // Passing false keeps the prefab's local position relative to the holder child.
                mission.transform.SetParent(transform.GetChild(0), false);
            }
            else
            {
                Debug.LogError("Please confirm of an empty object under this gameObject");
            }
        }
        CurrentMission.EnableMission();

        // Deactivate mission takers....
        MissionPoints(false);
        // Mission points are hidden first so no new offer can start while this mission runs.
        uiManager.UpdateHUDUI(getMissionTakenPoint());
        uiManager.ShowCaller(false);
	}

    /// <summary>
    /// Adds to the per-mission total and to the saved lifetime cash, then shows the saved total.
    /// </summary>
    public void AcceptReward(int cash)
    {
        totalCash += cash;
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + cash);
        uiManager.UpdateCollectedCash(PlayerPrefs.GetInt("TotalCash"));
        
    }

	public void setMissionStatus(bool canShow)
	{
		uiManager.MissionReceived.setMission(canShow);
	}
    /// <summary>
    /// Turning police off also deactivates them and shows zero threat; turning them on only
    /// refreshes the threat display.
    /// </summary>
    public void setPoliceStatus(bool isPoliceActive)
    {
        isPoliceActivated = isPoliceActive;
        if (!isPoliceActivated)
        {
            FindObjectOfType<CreateAI>().DeactivatePolice();
            uiManager.UpdatePoliceThreat(0,3);
            return;
        }
        uiManager.UpdatePoliceThreat(ThreatLevel, 3);
    }
    public bool getPoliceStatus()
    {
        return isPoliceActivated;
    }
    /// <summary>
    /// Riding and Ultimate_Killing missions succeed when the police are not active; Kill_Gangsters
    /// also needs the kill target met. Success shows the Level's reward, failure a random amount
    /// from 20 to 99, since int Random.Range excludes 100. Every branch ends with
    /// ResetMissionState.
    /// </summary>
    private void CheckStatusOfMission()
    {
        if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Bike_Steeling_Roaming))
        {
            if (!getPoliceStatus())
            {
                uiManager.MissionCompleted.gameObject.SetActive(true);
                uiManager.MissionCompleted.setDetails(CurrentMission.getObjective(), "You have successfully completed the mission!",CurrentMission.getReward());
                ResetMissionState();
            }
            else
            {
                uiManager.MissionFailed.gameObject.SetActive(true);
                uiManager.MissionFailed.setDetails(CurrentMission.getObjective(), "You have failed the mission!", UnityEngine.Random.Range(20,100));
                ResetMissionState();
            }
        }
        else if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Vehicle_Steeling_Roaming))
        {
            if (!getPoliceStatus())
            {
                uiManager.MissionCompleted.gameObject.SetActive(true);
                uiManager.MissionCompleted.setDetails(CurrentMission.getObjective(), "You have successfully completed the mission!", CurrentMission.getReward());
                ResetMissionState();
            }
            else
            {
                uiManager.MissionFailed.gameObject.SetActive(true);
                uiManager.MissionFailed.setDetails(CurrentMission.getObjective(), "You have failed the mission!", UnityEngine.Random.Range(20, 100));
                ResetMissionState();
            }
        }
        else if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Ultimate_Killing))
        {
            if (getPoliceStatus())
            {
                uiManager.MissionFailed.gameObject.SetActive(true);
                uiManager.MissionFailed.setDetails(CurrentMission.getObjective(), "You have failed the mission!", UnityEngine.Random.Range(20, 100));
                ResetMissionState();
            }
            else
            {
                uiManager.MissionCompleted.gameObject.SetActive(true);
                uiManager.MissionCompleted.setDetails(CurrentMission.getObjective(), "You have successfully completed the mission!", CurrentMission.getReward());
                ResetMissionState();
            }
        }
        else if (MissionTakenPoint.typeOfLevel.Equals(MissionPoint.LevelType.Kill_Gangsters))
        {
            if (totalTargetKills >= totalTarget && !getPoliceStatus())
            {
                uiManager.MissionCompleted.gameObject.SetActive(true);
                uiManager.MissionCompleted.setDetails(CurrentMission.getObjective(), "You have successfully completed the mission!", CurrentMission.getReward());
                ResetMissionState();
            }
            else
            {
                uiManager.MissionFailed.gameObject.SetActive(true);
                uiManager.MissionFailed.setDetails(CurrentMission.getObjective(), "You have failed the mission!", UnityEngine.Random.Range(20, 100));
                ResetMissionState();
            }
        }
    }
}
