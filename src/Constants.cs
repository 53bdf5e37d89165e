/*
 * Wraps PlayerPrefs for settings and running totals. Sound and music read 0, the default, as on,
 * so any other stored value means off. The cash and score setters add to the stored total instead
 * of replacing it, and ConsumeTotalCash subtracts but never goes below zero.
 */
using UnityEngine;

public static class Constants
{
	public static bool isSoundOn ()
	{
		if (PlayerPrefs.GetInt ("sound", 0) == 0)
			return true;
		else
			return false;
	}

	public static bool isMusicOn ()
	{
		if (PlayerPrefs.GetInt ("music", 0) == 0)
			return true;
		else
			return false;
	}

	public static void setMusic (int val){
		PlayerPrefs.SetInt ("music", val);
	}

	public static void setSound (int val){
		PlayerPrefs.SetInt ("sound", val);
	
	}

	public static int GetTotalCash()
	{
		int cash = PlayerPrefs.GetInt("TotalCash",0);
		return cash;
	}

	public static void SetTotalCash(int newVal)
	{
		int cash = GetTotalCash();
		int newCash = cash + newVal;
		PlayerPrefs.SetInt("TotalCash", newCash);
	}

	public static void ConsumeTotalCash(int consumeCash)
	{
		int cash = GetTotalCash();
		int newCash = cash - consumeCash;
		// For example, with 30 stored and 50 consumed, the result of -20 is clamped to 0.
		newCash = newCash < 0 ? 0 : newCash;
		PlayerPrefs.SetInt("TotalCash", newCash);
	}

	public static int GetTotalScore()
	{
		int score = PlayerPrefs.GetInt("TotalScore",0);
		return score;
	}	

	public static void SetTotalScore(int newVal)
	{
		int cash = GetTotalScore();
		int newCash = cash + newVal;
		PlayerPrefs.SetInt("TotalScore", newCash);
	}


	public static string GetVehicleControl()
	{
		// With nothing stored, the control scheme is "buttons".
		string cash = PlayerPrefs.GetString("VehicleControl","buttons");
		return cash;
	}

	public static void SetVehicleControl(string newVal)
	{
		PlayerPrefs.SetString("VehicleControl",newVal);
	}


}
