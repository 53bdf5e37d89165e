/*
 * Mission offer popup: a GameManager _start method enables it and fills it through one of three
 * setMission overloads. Accept hides it and calls GameManager.AcceptedMission, while Decline only
 * hides it. Each overload rebinds Accept, so one handler stays attached.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MissionCall : MonoBehaviour {

	public GameObject MessageBox;
	public GameObject MissionBody;
	public Text ObjectiveTxt;
	public Text RewardTxt;
	public Text TimeTxt;
	public Button AcceptBtn;
	public Button DeclineBtn;

	private float missionTime = 0.0f;
    private float rideTime = 0.0f;
    private int missionTarget = 0;
    /// <summary>
    /// Each enable opens on the message box with the mission body hidden.
    /// </summary>
    void OnEnable()
	{
		MessageBox.SetActive (true);
		MissionBody.SetActive (false);

		DeclineBtn.onClick.RemoveAllListeners ();
		DeclineBtn.onClick.AddListener (()=> DeclineMission());
	}

	public void setMission(bool show)
	{
		gameObject.SetActive(show);
	}
	/// <summary>
	/// Formats seconds as hours, minutes and seconds, e.g. 150 gives 00h 02m 30s; fractions are
	/// dropped and whole days do not show.
	/// </summary>
	public void setMission(string objective,int reward,float time, int totalTarget)
	{
		TimeSpan ts = TimeSpan.FromSeconds(time);
		string text = string.Format("{0:D2}h {1:D2}m {2:D2}s", ts.Hours, ts.Minutes, ts.Seconds);
        TimeTxt.text = text;
		ObjectiveTxt.text = objective;
		RewardTxt.text = reward+" $";
       
        AcceptBtn.onClick.RemoveAllListeners();
		AcceptBtn.onClick.AddListener (()=> AcceptMission());
		missionTime = time;
        missionTarget = totalTarget;
	}
    /// <summary>
    /// Riding offers prefix the objective with the riding label, e.g. Bike Driving: followed by the
    /// objective.
    /// </summary>
    public void setMission(string objective, int reward, float totalRidingTime, string ridingType)
    {
        missionTime = totalRidingTime;
        TimeSpan ts = TimeSpan.FromSeconds(missionTime);
        string text = string.Format("{0:D2}: {1:D2}: {2:D2}:", ts.Hours, ts.Minutes, ts.Seconds);
        TimeTxt.text = text;
        ObjectiveTxt.text = ridingType+": "+objective;
        RewardTxt.text = reward + " $";

        AcceptBtn.onClick.RemoveAllListeners();
        AcceptBtn.onClick.AddListener(()=> AcceptMission());
    }
    public void setMission(string objective,int reward,float time)
    {
        TimeSpan ts = TimeSpan.FromSeconds(time);
        string text = string.Format("{0:D2}: {1:D2}: {2:D2}",ts.Hours,ts.Minutes,ts.Seconds);
        TimeTxt.text = text;
        ObjectiveTxt.text = objective;
        RewardTxt.text = reward+ " $";
       
        AcceptBtn.onClick.RemoveAllListeners();
        AcceptBtn.onClick.AddListener (()=> AcceptMission());
        missionTime = time;
    }

	void AcceptMission()
	{
		gameObject.SetActive(false);
        GameManager.Instance.AcceptedMission();
	}
	void DeclineMission()
	{
		gameObject.SetActive(false);
    }
}
