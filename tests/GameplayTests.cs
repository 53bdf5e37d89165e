/*
 * Checks the gameplay scene end to end by feeding it the same text commands the host reads (goto,
 * click, send, drag, release, key, set, wait) and advancing time with Engine.Run or Engine.Frame.
 * Each test then reads active flags, texts, saved PlayerPrefs and component fields. The
 * constructor calls Play before every test, and a test calls Play again when it needs a second
 * scenario. Money checks start from 5000 cash, the amount BustedVideo and DeathVideo find
 * untouched, so each fee, fine or reward shows up as a fixed difference from it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityStandardAssets.CrossPlatformInput;
using VALSANO.Enemy;
using Xunit;

public class GameplayTests : Fresh
{
    const string Won = "You have successfully completed the mission!";

    /// <summary>
    /// xUnit builds a new instance for each Fact, so this runs before every test.
    /// </summary>
    public GameplayTests() { Play(); }

    [Fact] // 12: each kind's point offers one of its missions: objective, reward, time, kills target
    public void MissionOffers()
    {
        var gm = GameManager.Instance;
        Do("goto MissionPoint_Gangsters", "click OpenMission");
        // Single picks the one entry of the kind's list whose objective the offer shows, and fails
        // if none or several match; the reward, time and target checks are then made against that
        // entry.
        var g = gm.GangsterKills.Single(l => l.objectiveOfLevel == Txt("ObjectiveTxt"));
        Assert.Equal(g.rewardOfLevel + " $", Txt("RewardTxt"));
        // This format gives the same text as UIManager.FormatTime, for example 300 s gives 00h 05m
        // 00s.
        Assert.Equal(TimeSpan.FromSeconds(g.timeToComplete).ToString("hh'h 'mm'm 'ss's'"), Txt("MissionTimeTxt"));
        Assert.Equal("0/" + g.target, Txt("TargetKillsTxt"));
        Do("goto PlayerSpawn", "goto MissionPoint_Vehicle", "click OpenMission");
        // Vehicle and bike offers put a prefix before the objective, so the prefix is added before
        // comparing.
        var v = gm.Vehicle_Roaming.Single(l => "Vehicle Driving: " + l.objectiveOfLevel == Txt("ObjectiveTxt"));
        Assert.Equal(TimeSpan.FromSeconds(v.timeToComplete).ToString("hh': 'mm': 'ss':'"), Txt("MissionTimeTxt"));
        Do("goto PlayerSpawn", "goto MissionPoint_Bike", "click OpenMission");
        var b = gm.Bike_Roaming.Single(l => "Bike Driving: " + l.objectiveOfLevel == Txt("ObjectiveTxt"));
        Assert.Equal(b.rewardOfLevel + " $", Txt("RewardTxt"));
        Do("goto PlayerSpawn", "goto MissionPoint_Ultimate", "click OpenMission");
        var u = gm.UltimateKills.Single(l => l.objectiveOfLevel == Txt("ObjectiveTxt"));
        Assert.Equal(u.rewardOfLevel + " $", Txt("RewardTxt"));
        Assert.Equal(TimeSpan.FromSeconds(u.timeToComplete).ToString("hh': 'mm': 'ss"), Txt("MissionTimeTxt"));
    }

    [Fact] // 12: walking out hides the offer; Decline closes it; no offer while a mission is on
    public void OfferOutDeclineAndBusy()
    {
        Do("goto MissionPoint_Bike");
        Assert.True(On("MissionCall"));
        Do("goto PlayerSpawn");
        Assert.False(On("MissionCall"));
        Do("goto MissionPoint_Bike", "click OpenMission", "click DeclineMission");
        Assert.False(On("MissionCall"));
        Accept("Gangsters");
        // The bike offer is requested while the gang mission runs. The kills text still showing
        // the gang target proves the running mission was kept.
        Do("send GameManager _startBike_Roaming MissionPoint_Bike");
        Assert.False(On("MissionCall"));
        Assert.Equal("0/" + GameManager.Instance.totalTarget, Txt("TargetKillsTxt"));
    }

    [Fact] // 13: accepting spawns the prefab, hides the points, shows the timer counting down and kills n/target
    public void KillMissionAccepted()
    {
        Accept("Gangsters");
        Assert.True(On("MissionContainer/GangMission(Clone)"));
        Assert.DoesNotContain(new[] { "Ultimate", "Gangsters", "Vehicle", "Bike" }, k => On("MissionPoint_" + k));
        Assert.True(On("TimerHUD"));
        Assert.True(On("KillsHUD"));
        Assert.False(On("RideTimerHUD"));
        float time = GameManager.Instance.CurrentTime;
        Engine.Run(2);
        // Seconds are cut to whole numbers, so the expected text is the start time less 2.01 s.
        // For example, from 300 s, 297.99 gives 00h 04m 57s.
        Assert.Equal(TimeSpan.FromSeconds(time - 2.01).ToString("hh'h 'mm'm 'ss's'"), Txt("TimerTxt"));
        Kill(1);
        Assert.Equal("1/" + GameManager.Instance.totalTarget, Txt("TargetKillsTxt"));
    }

    [Fact] // 13: gang mission: target reached completes; time-out below target fails; police make the target fail
    public void GangMissionResults()
    {
        Accept("Gangsters");
        Win();
        Assert.True(On("MissionCompleted"));
        Assert.False(On("GangMission(Clone)"));
        Play();
        Accept("Gangsters");
        Kill(GameManager.Instance.totalTarget - 1);
        // With one kill short of the target, one second before the end is still not a failure, and
        // the two further seconds pass the end.
        Engine.Run(GameManager.Instance.CurrentTime - 1);
        Assert.False(On("MissionFailed"));
        Engine.Run(2);
        Assert.True(On("MissionFailed"));
        Assert.False(On("MissionCompleted"));
        Play();
        Accept("Gangsters");
        // Police status is set before the target is reached, so the same kills that completed the
        // first run now fail the mission.
        Do("send GameManager setPoliceStatus true");
        Win();
        Assert.True(On("MissionFailed"));
        Assert.False(On("MissionCompleted"));
    }

    [Fact] // 13: ultimate kill: the kill completes without police; with police the timer's end fails it
    public void UltimateMissionResults()
    {
        Accept("Ultimate");
        Assert.True(On("UltimateMission(Clone)"));
        Assert.False(On("KillsHUD"));
        Kill(1);
        Assert.True(On("MissionCompleted"));
        Play();
        Accept("Ultimate");
        Do("send GameManager setPoliceStatus true");
        // With police after the player, the ultimate mission does not complete on its own and
        // fails only when its timer runs out.
        Engine.Run(GameManager.Instance.CurrentTime - 1);
        Assert.False(On("MissionFailed"));
        Engine.Run(2);
        Assert.True(On("MissionFailed"));
        Assert.False(On("MissionCompleted"));
    }

    [Fact] // 14: vehicle ride: time counts only while riding; reaching it completes
    public void VehicleRideCountsOnlyWhileRiding()
    {
        Accept("Vehicle");
        Assert.True(On("RideTimerHUD"));
        Assert.False(On("TimerHUD"));
        float time = GameManager.Instance.CurrentTime;
        // A full mission time without riding must not complete anything, since only riding time
        // counts.
        Engine.Run(time + 1);
        Assert.False(On("MissionCompleted"));
        Do("send GameManager setOnRiding true Car");
        Engine.Run(time - 5);
        Do("send GameManager setOnRiding false Car");
        Engine.Run(10);
        Assert.False(On("MissionCompleted"));
        // T - 5 seconds were ridden and the ten seconds off the car were not counted. 04s means
        // the time left is at least 4 s and under 5 s, and the text is white or red by riding
        // state in setRideTimer.
        Assert.Equal("00h 00m 04s", Txt("RideTimerTxt"));
        Do("send GameManager setOnRiding true Car");
        // 5.5 s of riding covers the under 5 s still left.
        Engine.Run(5.5f);
        Assert.True(On("MissionCompleted"));
        Assert.Equal(GameManager.Instance.Vehicle_Roaming[0].rewardOfLevel.ToString(), Txt("CompletedReward"));
    }

    [Fact] // 14: riding the wrong vehicle does not count
    public void RideWrongVehicleDoesNotCount()
    {
        Accept("Bike");
        // A Bike mission ignores riding reported for a Car, so even a full time plus one second
        // completes nothing.
        Do("send GameManager setOnRiding true Car");
        Engine.Run(GameManager.Instance.CurrentTime + 1);
        Assert.False(On("MissionCompleted"));
    }

    [Fact] // 14: bike ride completes unless police are after the player
    public void BikeRideResults()
    {
        Accept("Bike");
        Do("send GameManager setOnRiding true Bike");
        Engine.Run(GameManager.Instance.CurrentTime + 1);
        Assert.True(On("MissionCompleted"));
        Play();
        Accept("Bike");
        Do("send GameManager setPoliceStatus true", "send GameManager setOnRiding true Bike");
        Engine.Run(GameManager.Instance.CurrentTime + 1);
        Assert.True(On("MissionFailed"));
        Assert.False(On("MissionCompleted"));
    }

    [Fact] // 15: completed: description types out, then buttons; accept pays, advances the level, returns to the menu
    public void CompletedAccept()
    {
        Accept("Gangsters");
        Win();
        // The description is typed out over time. Right after the win it is not yet the full
        // sentence and the buttons stay hidden until it is.
        Assert.NotEqual(Won, Txt("CompletedDescription"));
        Assert.False(On("CompletedAccept"));
        Engine.Run(1);
        Assert.Equal(Won, Txt("CompletedDescription"));
        int reward = GameManager.Instance.getCurrentMissionSelected().rewardOfLevel;
        Assert.Equal(reward.ToString(), Txt("CompletedReward"));
        Do("click CompletedAccept");
        Assert.Equal(5000 + reward, Cash);
        // SetNextMission records level 1 as cleared because 1 > 0, then raises currentLevelNumber
        // to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCleared"));
        Assert.Equal(2, Globals.currentLevelNumber);
        Engine.Run(0.2f);
        // Index 0 is the main menu scene that Program loads first; the switch takes a short time,
        // so 0.2 s is run first.
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact] // 15: completing never lowers LevelsCleared
    public void CompletedKeepsHigherLevelsCleared()
    {
        PlayerPrefs.SetInt("LevelsCleared", 3);
        Accept("Gangsters");
        Win();
        Engine.Run(1);
        Do("click CompletedAccept");
        // SetNextMission only writes LevelsCleared when the current level is higher. Here 1 > 3 is
        // false, so 3 stays, while the level number still goes up to 2.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsCleared"));
        Assert.Equal(2, Globals.currentLevelNumber);
    }

    [Fact] // 15: restart pays and reloads Gameplay without advancing; next advances, pays and reloads
    public void CompletedRestartAndNext()
    {
        Accept("Gangsters");
        Win();
        Engine.Run(1);
        int reward = GameManager.Instance.getCurrentMissionSelected().rewardOfLevel;
        var gm = Go("GameManager");
        Do("click CompletedRestart");
        Engine.Run(0.2f);
        // The reference compares equal to null once the old scene's object is destroyed, which
        // proves the scene was reloaded.
        Assert.True(gm == null);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(5000 + reward, Cash);
        // Restart pays the reward but keeps level 1; Next below pays again (5000 + 2 × reward) and
        // advances to 2.
        Assert.Equal(1, Globals.currentLevelNumber);
        Accept("Gangsters");
        Win();
        Engine.Run(1);
        gm = Go("GameManager");
        Do("click CompletedNext");
        Engine.Run(0.2f);
        Assert.True(gm == null);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(5000 + 2 * reward, Cash);
        Assert.Equal(2, Globals.currentLevelNumber);
    }

    [Fact] // 15: failed: restart pays the 20-99 bonus and reloads; accept pays it and returns to the menu, no level advance
    public void FailedRestartAndAccept()
    {
        Accept("Gangsters");
        Do("send GameManager setPoliceStatus true");
        Win();
        Assert.False(On("FailedAccept"));
        Engine.Run(1);
        Assert.Equal("You have failed the mission!", Txt("FailedDescription"));
        // The bonus is read from the screen because it varies within 20-99. The second run's bonus
        // is added so the final cash is 5000 plus both.
        int bonus = int.Parse(Txt("FailedBonus"));
        Assert.InRange(bonus, 20, 99);
        Do("click FailedRestart");
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(5000 + bonus, Cash);
        Accept("Gangsters");
        Do("send GameManager setPoliceStatus true");
        Win();
        Engine.Run(1);
        bonus += int.Parse(Txt("FailedBonus"));
        Do("click FailedAccept");
        Engine.Run(0.2f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(5000 + bonus, Cash);
        Assert.Equal(1, Globals.currentLevelNumber);
        // Only completing a mission writes LevelsCleared, so after two failures the key is still
        // absent.
        Assert.False(PlayerPrefs.HasKey("LevelsCleared"));
    }

    [Fact] // 16: after the countdown the caller types a line and a reply; yes puts the next call 240 s off
    public void IncomingCallYes()
    {
        Engine.Run(9.5f);
        // The call panel is not shown at 9.5 s and is shown by 10.5 s, so the first call arrives
        // between those times.
        Assert.False(On("CallPanel"));
        Engine.Run(1);
        Assert.True(On("CallPanel/MissionCaller"));
        Engine.Run(3);
        var mc = Go("MissionCaller").GetComponent<MissionCaller>();
        Assert.Contains(Txt("CallerMsg"), mc.callerMessages);
        Assert.Contains(Txt("PlayerMsg"), mc.playerMessages);
        Do("click CallYes");
        Assert.False(On("CallPanel"));
        // The range allows up to one second of the new 240 s countdown to have run before it is
        // read; the No test below checks the same for 120 s.
        Assert.InRange(GameManager.Instance.NewMissionCallTime, 239f, 240f);
    }

    [Fact] // 16: no puts the next call 120 s off
    public void IncomingCallNo()
    {
        Engine.Run(10.5f);
        Do("click CallNo");
        Assert.False(On("CallPanel"));
        Assert.InRange(GameManager.Instance.NewMissionCallTime, 119f, 120f);
        // 100 s stays inside the 120 s delay, so no new call appears.
        Engine.Run(100);
        Assert.False(On("CallPanel"));
    }

    [Fact] // 17: kills raise the meter; from the third police come by ThreatLevel % 3; the fine takes 250, sends them off, hides the meter
    public void PoliceThreatCycle()
    {
        Kill(1, "Civilian");
        Assert.True(On("PoliceThreat"));
        Assert.Equal("1", Txt("CivilianKillsTxt"));
        Engine.Run(1);
        // The meter fills over time, so one second is run before reading 1/3 for one kill.
        Assert.Equal(1 / 3f, Go("ThreatFiller").GetComponent<Image>().fillAmount, 2);
        Kill(1, "Civilian");
        // Two kills raise the meter but bring no car. The third, fourth and fifth kills bring cars
        // one, two and three.
        Assert.Equal(0, Police());
        Kill(1, "Civilian");
        Assert.True(On("PoliceCar1"));
        Assert.Equal(1, Police());
        Kill(1, "Civilian");
        Assert.True(On("PoliceCar2"));
        Kill(1, "Civilian");
        Assert.True(On("PoliceCar3"));
        Do("click PayPoliceFine");
        // The fine takes 250 from 5000, and the HUD shows it at once through the cash event
        // UIManager listens to.
        Assert.Equal(4750, Cash);
        Assert.Equal("4750", Txt("CashTxt"));
        Assert.Equal(0, Police());
        Assert.False(On("PoliceThreat"));
        Kill(1, "Civilian");
        // Unlike the first kill of this test, one kill after paying already brings a car, so the
        // fine does not restart the count from zero.
        Assert.True(On("PoliceCar1"));
        Assert.Equal(1, Police());
    }

    /// <summary>
    /// Kills exactly the target count of the running mission.
    /// </summary>
    static void Win() { Kill(GameManager.Instance.totalTarget); }

    /// <summary>
    /// Counts how many of PoliceCar1 to PoliceCar3 are active.
    /// </summary>
    static int Police() { return Enumerable.Range(1, 3).Count(i => On("PoliceCar" + i)); }

    [Fact] // 17: the fine never takes cash below 0
    public void FineKeepsCashFloor()
    {
        PlayerPrefs.SetInt("TotalCash", 100);
        Kill(3, "Civilian");
        Do("click PayPoliceFine");
        // 100 less the 250 fine stops at 0; the cash update floors the total there.
        Assert.Equal(0, Cash);
    }

    [Fact] // 17: on a mission, civilian kills raise the threat only if the mission activates police
    public void MissionKillsRaiseThreatOnlyWithPoliceFlag()
    {
        Accept("Gangsters");
        Assert.False(GameManager.Instance.getCurrentMissionSelected().activatePolice);
        Kill(3, "Civilian");
        // Civilian kills are still counted on the HUD even when they raise no threat.
        Assert.Equal("3", Txt("CivilianKillsTxt"));
        Assert.False(On("PoliceThreat"));
        Assert.Equal(0, Police());
        Play();
        Accept("Vehicle");
        Assert.True(GameManager.Instance.getCurrentMissionSelected().activatePolice);
        Kill(3, "Civilian");
        Assert.True(On("PoliceThreat"));
        // With the police flag set, three kills bring one car, as in free roaming.
        Assert.Equal(1, Police());
    }

    [Fact] // 18: busted screen types and counts down, then pay takes the 650 fine, frees the player, sends police off
    public void BustedPay()
    {
        Kill(3, "Civilian");
        Do("send GameManager PlayerBusted");
        Assert.True(On("Busted"));
        Assert.Equal("650", Txt("BustedFine"));
        Assert.True(On("BustedVideoPanel"));
        Assert.False(On("BustedPayPanel"));
        Engine.Run(1);
        // After one second of the countdown the text shows 03s.
        Assert.Equal("00h 00m 03s", Txt("BustedTimeTxt"));
        Engine.Run(5);
        Assert.StartsWith("You are captured by the police", Txt("BustedDescription"));
        Assert.True(On("BustedPayPanel"));
        Assert.False(On("BustedVideoPanel"));
        Do("click BustedPayFine");
        Assert.False(On("Busted"));
        // The 650 fine takes 5000 down to 4350.
        Assert.Equal(4350, Cash);
        Assert.Equal(0, Police());
        Do("send GameManager PlayerBusted");
        // 04s right after a second bust shows the countdown starts again instead of going on from
        // where it ended.
        Assert.Equal("00h 00m 04s", Txt("BustedTimeTxt"));
        Assert.True(On("BustedVideoPanel"));
        Assert.False(On("BustedPayPanel"));
    }

    [Fact] // 18: watching the video frees the player with no fine
    public void BustedVideo()
    {
        Kill(3, "Civilian");
        Do("send GameManager PlayerBusted", "click BustedWatchVideo");
        Assert.False(On("Busted"));
        Assert.Equal(0, Police());
        // The video costs nothing, so cash stays at 5000.
        Assert.Equal(5000, Cash);
    }

    [Fact] // 19: death screen counts down; pay takes the 500 fee and recovers the player at the spawn
    public void DeathPay()
    {
        Do("goto LookAtObject", "send GameManager PlayerDead");
        Assert.True(On("PlayerDead"));
        Assert.Equal("500", Txt("DeadFee"));
        Assert.False(On("DeadPayPanel"));
        Engine.Run(5.5f);
        // 5.5 s runs the countdown down to zero, which replaces the description and swaps the
        // video panel for the pay panel.
        Assert.Equal("00h 00m 00s", Txt("DeadTimeTxt"));
        Assert.Equal("You may recover from here by paying recovery fee", Txt("DeadDescription"));
        Assert.True(On("DeadPayPanel"));
        Assert.False(On("DeadVideoPanel"));
        Do("click DeadPayFee");
        Assert.False(On("PlayerDead"));
        // The 500 fee takes 5000 down to 4500, and the player is placed at the spawn point.
        Assert.Equal(4500, Cash);
        Assert.True(Go("Player").transform.position == Go("PlayerSpawn").transform.position);
        Do("send GameManager PlayerDead");
        Assert.Equal("00h 00m 04s", Txt("DeadTimeTxt"));
        Assert.True(On("DeadVideoPanel"));
        Assert.False(On("DeadPayPanel"));
    }

    [Fact] // 19: the video button recovers the player with no fee
    public void DeathVideo()
    {
        Do("goto LookAtObject", "send GameManager PlayerDead", "click DeadWatchVideo");
        Assert.False(On("PlayerDead"));
        Assert.Equal(5000, Cash);
        Assert.True(Go("Player").transform.position == Go("PlayerSpawn").transform.position);
    }

    [Fact] // 19/1: the recovery fee never takes cash below 0
    public void DeathFeeKeepsCashFloor()
    {
        PlayerPrefs.SetInt("TotalCash", 100);
        Do("send GameManager PlayerDead");
        Engine.Run(5.5f);
        Do("click DeadPayFee");
        // 100 less the 500 fee stops at 0.
        Assert.Equal(0, Cash);
    }

    [Fact] // 20: pause freezes time, shows the saved sensitivity; the slider saves, shows, sets camera and pad; No resumes
    public void PauseAndSensitivity()
    {
        PlayerPrefs.SetFloat("MouseSensitivity", 3.5f);
        Do("click PauseBtn");
        Assert.Equal(0, Time.timeScale);
        // Opening pause loads the saved 3.5 into the slider and its text.
        Assert.Equal(3.5f, Go("SensSlider").GetComponent<Slider>().value);
        Assert.Equal("3.5", Txt("SensTxt"));
        Do("set SensSlider 2.5");
        Assert.Equal("2.5", Txt("SensTxt"));
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("MouseSensitivity"));
        Assert.Equal(2.5f, Go("MainCamera").GetComponent<vThirdPersonCamera>()._userSenstivity);
        // One slider change reaches the saved value, the camera and the pad.
        // TouchPad.UpdateSensitivity rereads MouseSensitivity.
        Assert.Equal(2.5f, Go("TouchPad").GetComponent<TouchPad>().sensitivity);
        Do("click PauseNo");
        Assert.False(On("PausePanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact] // 20: the first pause shows the 2.0 seeded sensitivity; Yes leaves the mission (or a declined offer) for the main menu
    public void PauseYesLeavesMission()
    {
        Accept("Gangsters");
        Do("click PauseBtn");
        // Nothing was saved in this test, yet the slider shows 2, the seeded value.
        Assert.Equal(2f, Go("SensSlider").GetComponent<Slider>().value);
        Do("click PauseYes");
        // Yes ends the mission and hides its HUD before the scene switch.
        Assert.False(GameManager.Instance.isMissionOn());
        Assert.False(On("TimerHUD"));
        Engine.Run(0.2f);
        Assert.Equal(0, Application.loadedLevel);
        // Pause stopped time, so leaving must set timeScale back to 1.
        Assert.Equal(1, Time.timeScale);
        Play();
        // A declined offer leaves no mission running, and Yes still returns to the menu.
        Do("goto MissionPoint_Gangsters", "click OpenMission", "click DeclineMission", "click PauseBtn", "click PauseYes");
        Engine.Run(0.2f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact] // 21: the store asks permission; a gun bought with enough cash takes its price and the keeper hands it over
    public void WeaponStoreBuyGun()
    {
        Do("goto WeaponStore");
        Assert.True(On("StorePermission"));
        Do("click StoreYes");
        Assert.Equal("Price : $300", Txt("PistolPrice"));
        Assert.Equal("Price : $150", Txt("RifleAmmoPrice"));
        Do("click BuyPistol");
        // The pistol's 300 takes 5000 down to 4700, and the store panel closes.
        Assert.Equal(4700, Cash);
        Assert.Equal("4700", Txt("CashTxt"));
        Assert.False(On("WeaponStorePanel"));
        Engine.Run(1.1f);
        // The keeper holds the gun after about a second. About another second later the bought
        // copy stands at GunShowPoint and the keeper's copy is hidden.
        Assert.True(On("KeeperPistol"));
        Assert.False(On("BoughtPistol(Clone)"));
        Engine.Run(1);
        Assert.False(On("KeeperPistol"));
        Assert.True(On("BoughtPistol(Clone)"));
        Assert.True(Go("BoughtPistol(Clone)").transform.position == Go("GunShowPoint").transform.position);
        Do("goto PlayerSpawn", "goto WeaponStore");
        // Coming back right after a purchase does not ask again.
        Assert.False(On("StorePermission"));
    }

    [Fact] // 21: leaving hides the prompt; without enough cash the notice shows and nothing is taken; ammo is handed over
    public void WeaponStoreNoCashAndAmmo()
    {
        Do("goto WeaponStore", "goto PlayerSpawn");
        Assert.False(On("StorePermission"));
        Do("goto WeaponStore", "click StoreYes", "click BuyRifle");
        // The rifle costs more than 5000, so only the notice shows. Cash stays put, and no rifle
        // appears even after 2.5 s.
        Assert.True(On("NotEnoughCash"));
        Assert.Equal(5000, Cash);
        Engine.Run(2.5f);
        Assert.Equal(0, Count("BoughtRifle(Clone)"));
        Do("click NotEnoughCashOk", "goto PlayerSpawn", "goto WeaponStore", "click StoreYes", "click BuyPistolAmmo");
        // The pistol ammo's 50 takes 5000 down to 4950, and the ammo is handed over like a gun.
        Assert.Equal(4950, Cash);
        Engine.Run(2.1f);
        Assert.True(On("BoughtPistolAmmo(Clone)"));
        Assert.False(On("KeeperPistolAmmo"));
    }

    [Fact] // 22: a gift is collected once (+100); a door opens; the lower ground sinks once
    public void WorldTriggers()
    {
        Do("goto Gift", "goto PlayerSpawn", "goto Gift");
        // The second visit finds the gift destroyed, so only one 100 is added.
        Assert.Equal(5100, Cash);
        Assert.Equal("5100", Txt("CashTxt"));
        Assert.Null(Go("Gift"));
        Do("goto Door");
        Assert.Equal(4.5f, Go("DoorLeaf").transform.localPosition.y, 3);
        Do("goto LowerGround", "goto PlayerSpawn", "goto LowerGround");
        // LowerGround.OnLowerGround returns once isLowered is set, so the second visit does not
        // sink the ground again.
        Assert.Equal(-2f, Go("LowerGround").transform.position.y, 3);
    }

    [Fact] // 23: the checkpoint of the level being played shows, the others hide
    public void MissionCheckpoints()
    {
        Assert.True(On("MissionCheckPoint1"));
        Assert.True(On("MissionObjects1"));
        Assert.False(On("MissionCheckPoint2"));
        Assert.False(On("MissionObjects2"));
        Engine.LoadScene(0);
        Engine.Frame();
        // With level 1 cleared, level 2 can be picked, and only its checkpoint and objects are
        // active.
        PlayerPrefs.SetInt("LevelsCleared", 1);
        Do("click Play", "click Level2", "click StartGame", "wait 0.2");
        Assert.False(On("MissionCheckPoint1"));
        Assert.False(On("MissionObjects1"));
        Assert.True(On("MissionCheckPoint2"));
        Assert.True(On("MissionObjects2"));
    }

    [Fact] // 24: the soldier patrols, chases the player in range, aims, fires bullets and reloads after a few shots
    public void SoldierPatrolChaseFire()
    {
        var ai = Go("EnemySoldier").GetComponent<_EnemyAIController>();
        bool back = false, forth = false;
        // Patrol is proved by z first falling and then, after that, rising again within 240
        // frames. forth can only become true once back is true.
        for (int i = 0; i < 240; i++)
        {
            float z = ai.transform.position.z;
            Engine.Frame();
            back |= ai.transform.position.z < z;
            forth |= back && ai.transform.position.z > z;
        }
        Assert.True(forth);
        Assert.Equal(State.PETROLING, ai.state);
        Do("goto SoldierAmbush");
        bool chased = ai.state == State.CHASE, fired = false, reloaded = false;
        // Over 900 frames of ambush the soldier must enter CHASE, fire at least one bullet and
        // enter RELOAD at some point; the order is not checked.
        for (int i = 0; i < 900; i++)
        {
            Engine.Frame();
            chased |= ai.state == State.CHASE;
            fired |= Count("EnemyBullet(Clone)") > 0;
            reloaded |= ai.state == State.RELOAD;
        }
        Assert.True(chased);
        Assert.True(fired);
        Assert.True(reloaded);
    }

    [Fact] // 24: damage shows and fills down the health bar; at 0 the soldier dies (ragdoll, EnemyDead)
    public void SoldierDamageAndDeath()
    {
        int terrorists = GameController.instance.totalTerroristCount;
        Do("send EnemySoldier damageHit 30");
        Assert.True(On("EnemySoldierHealthBarBG"));
        // 30 damage leaves a 0.7 fill.
        Assert.Equal(0.7f, Go("EnemySoldierHealthBar").GetComponent<Image>().fillAmount, 3);
        Do("send EnemySoldier damageHit 70");
        Assert.Null(Go("EnemySoldier"));
        Assert.Equal(1, Count("Ragdoll(Clone)"));
        // Death goes through GameController.EnemyDead, which lowers the terrorist count by one.
        Assert.Equal(terrorists - 1, GameController.instance.totalTerroristCount);
        // The ragdoll is gone by 8.5 s.
        Engine.Run(8.5f);
        Assert.Equal(0, Count("Ragdoll(Clone)"));
    }

    [Fact] // 25: the helicopter flies its path, holds still to drop its commandos at their waypoints; they rope down
    public void HeliDropsCommandos()
    {
        var heli = Go("Helicopter").transform;
        Engine.Run(2);
        Assert.True(heli.position.x > 205);
        Engine.Run(7);
        Assert.Equal(1, Count("SpecialEnemy(Clone)"));
        var commando = Engine.Objects.First(g => g && g.name == "SpecialEnemy(Clone)").transform;
        // A dropped commando is parented to its rope point while it slides, as SpecialEnemyAI
        // keeps it until landing.
        Assert.True(commando.parent == Go("RopePointLeft1").transform);
        float x = heli.position.x;
        Engine.Run(3);
        // The helicopter's x stays the same over these 3 s, so it holds still while dropping.
        Assert.Equal(x, heli.position.x);
        Engine.Run(12);
        Assert.Equal(2, Count("SpecialEnemy(Clone)"));
        Assert.Null(commando.parent);
        // After landing, SlideDown clears the parent, and the commando ends over 20 units below
        // the helicopter.
        Assert.True(commando.position.y < heli.position.y - 20);
    }

    [Fact] // 25: damage shows the power bar (hidden 5 s later); at 0 the helicopter crashes and is gone 3 s later
    public void HeliDamageAndCrash()
    {
        Do("send Helicopter ApplyDamage 40");
        Assert.True(On("HelicopterPowerBarBG"));
        // 40 damage leaves a 0.6 fill.
        Assert.Equal(0.6f, Go("HelicopterPowerBar").GetComponent<Image>().fillAmount, 3);
        Engine.Run(5.1f);
        Assert.False(On("HelicopterPowerBarBG"));
        Do("send Helicopter ApplyDamage 60");
        var body = Go("Helicopter").GetComponent<Rigidbody>();
        // The crash turns the body over to physics, with gravity, and adds fire; the object is
        // gone 3 s later.
        Assert.False(body.isKinematic);
        Assert.True(body.useGravity);
        Assert.True(On("Helicopter/HeliFire(Clone)"));
        Engine.Run(3.1f);
        Assert.Null(Go("Helicopter"));
    }

    [Fact] // 25/26: the gunship fires at the city target on its timer; its bullets damage it; the wreck's parts explode apart
    public void GunshipDestroysCityTarget()
    {
        var heli = Go("GunshipHeli").GetComponent<HeliAIController>();
        var target = Go("CityTarget").GetComponent<KS_DamageManager>();
        float health = target.health, damage = heli.fire.bulletPrefab.GetComponent<KS_BulletMover>().damage;
        Engine.Run(heli.delayTime - 0.2f);
        // No shot lands before delayTime, so health is unchanged 0.2 s before it.
        Assert.Equal(health, target.health);
        Engine.Run(1);
        Assert.Equal(health - damage, target.health);
        Assert.Equal(1, Count("HitEffect(Clone)"));
        // After the first hit, ceil(health / damage - 1) more shots bring health to 0 or below.
        // For example, health 100 and damage 30 gives ceil(2.33) = 3 more, 4 in all.
        Engine.Run(heli.delayTime * (float)Math.Ceiling(health / damage - 1));
        Assert.Null(Go("CityTarget"));
        Assert.Equal(1, Count("TargetWreck(Clone)"));
        var part = Go("WreckPart1");
        // The wreck's parts are unparented and already moving, each with a hit effect, and are
        // gone by 10.5 s.
        Assert.Null(part.transform.parent);
        Assert.True(part.GetComponent<Rigidbody>().velocity.magnitude > 0);
        Assert.True(On("WreckPart1/HitEffect(Clone)"));
        Engine.Run(10.5f);
        Assert.False(On("WreckPart1"));
    }

    [Fact] // 27/25/26: in the tank the shoot button and pad show and fire; shells damage the gunship till it crashes; a shell meeting nothing ends after its lifetime
    public void TankShootsDownGunship()
    {
        Engine.Run(2);
        Do("send GameManager SetPlayerVehicle Tank true");
        Assert.True(On("ShootBtn"));
        Assert.True(On("TankPad"));
        var heli = Go("GunshipHeli").GetComponent<HeliAIController>();
        float damage = Go("Tank").GetComponent<CarComponents>().bulletPrefab.GetComponent<KS_BulletMover>().damage;
        Do("click ShootBtn");
        Assert.Equal(1, Count("TankBullet(Clone)"));
        Engine.Run(1);
        // The shell reaches the gunship within one second and is removed on the hit.
        Assert.Equal(0, Count("TankBullet(Clone)"));
        Assert.True(On("GunshipHeliPowerBarBG"));
        Assert.Equal(1 - damage / heli.engine.power, heli.engine.powerBar.fillAmount, 3);
        // The first shot plus these ceil(power / damage) - 1 others, alternating pad and button,
        // give enough shells. For example, power 100 and damage 30 gives 4 shots.
        for (int i = 1; i < Math.Ceiling(heli.engine.power / damage); i++) Do(i % 2 == 0 ? "click ShootBtn" : "click TankPad");
        Engine.Run(1);
        Assert.True(heli.engine.isDestory);
        Assert.False(heli.GetComponent<Rigidbody>().isKinematic);
        Engine.Run(2.5f);
        Assert.Null(Go("GunshipHeli"));
        Do("click ShootBtn", "wait 2.5");
        // With no target, the shell still exists at 2.5 s and is gone 0.6 s later, so its lifetime
        // lies between them.
        Assert.Equal(1, Count("TankBullet(Clone)"));
        Engine.Run(0.6f);
        Assert.Equal(0, Count("TankBullet(Clone)"));
        Do("send GameManager SetPlayerVehicle Tank false");
        Assert.False(On("ShootBtn"));
        Assert.False(On("TankPad"));
    }

    [Fact] // 28: the stick snaps under the finger, the base follows past its range, both return on release
    public void DynamicJoystickDrag()
    {
        Vector2 b0 = At("JoystickBase"), s0 = At("JoystickStick");
        Do("drag Joystick 200 200");
        Assert.True(Pos("JoystickBase") == new Vector3(200, 200, 0));
        Assert.True(Pos("JoystickStick") == new Vector3(200, 200, 0));
        Do("drag Joystick 230 200");
        Assert.True(Pos("JoystickStick") == new Vector3(230, 200, 0));
        // At 30 units away the stick is within range, so the base stays.
        Assert.True(Pos("JoystickBase") == new Vector3(200, 200, 0));
        Do("drag Joystick 300 200");
        // Dragged to 300, the base follows to 250, keeping the stick 50 units away, the range this
        // test implies.
        Assert.True(Pos("JoystickBase") == new Vector3(250, 200, 0));
        Do("release Joystick");
        Assert.Equal(b0, At("JoystickBase"));
        Assert.Equal(s0, At("JoystickStick"));
    }

    static Vector3 Pos(string n) { return Go(n).transform.position; }

    [Fact] // 28: the helicopter stick feeds its two axes within range and the held flag; release zeroes them; auto sprint only pushed up; axes again after re-enabling
    public void HeliStickAxes()
    {
        var stick = Go("HeliStick").GetComponent<HeliInputJoystick>();
        Do("drag HeliStick 850 120");
        // These values fit a center of (800, 150) and a range of 100. (850 - 800) / 100 = 0.5 and
        // (120 - 150) / 100 = -0.3.
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Move Horizontal"), 3);
        Assert.Equal(-0.3f, CrossPlatformInputManager.GetAxis("Move Vertical"), 3);
        Assert.True(stick.getHelliInput());
        Do("drag HeliStick 1100 150");
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Move Horizontal"), 3);
        // x 1100 is clamped to 800 + 100 = 900, giving an axis of 1.
        Assert.True(At("HeliStick") == new Vector2(900, 150));
        Do("release HeliStick");
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Move Horizontal"), 3);
        Assert.False(stick.getHelliInput());
        Assert.True(At("HeliStick") == new Vector2(800, 150));
        stick.AutoSprint = true;
        Do("drag HeliStick 800 100");
        Assert.False(CrossPlatformInputManager.GetButton("LeftStickClick"));
        Do("drag HeliStick 800 200");
        // Auto sprint holds LeftStickClick only when pushed up (y 200 above 150), not down (y
        // 100).
        Assert.True(CrossPlatformInputManager.GetButton("LeftStickClick"));
        Do("release HeliStick");
        stick.gameObject.SetActive(false);
        stick.gameObject.SetActive(true);
        Do("drag HeliStick 850 150");
        // Turning the object off and on must not stop it from feeding the axes.
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Move Horizontal"), 3);
    }

    [Fact] // 29: an object turns to its target
    public void LookAtTarget()
    {
        var t = Go("LookAtObject").transform;
        Engine.Run(2);
        // A forward x below -0.99 means it faces almost straight along -x.
        Assert.True(t.forward.x < -0.99f);
    }

    [Fact] // 29: arrow keys spin the wheel and set its motion amount, clamped to 0.25
    public void WheelSpins()
    {
        var body = Go("Wheel").GetComponent<Rigidbody>();
        var mat = Go("WheelMotionVectors").GetComponent<Renderer>().material;
        Do("key UpArrow", "wait 0.5", "key UpArrow");
        Assert.True(body.angularVelocity.x < -5);
        // The motion amount follows -angularVelocity.x / 100. After 5 s it is held at 0.25, and
        // the down key reverses the spin.
        Assert.Equal(-body.angularVelocity.x / 100f, mat.GetFloat("_MotionAmount"), 2);
        Do("key UpArrow", "wait 5", "key UpArrow");
        Assert.Equal(0.25f, mat.GetFloat("_MotionAmount"), 3);
        Do("key DownArrow", "wait 8", "key DownArrow");
        Assert.True(body.angularVelocity.x > 0);
    }

    [Fact] // 29: one material per shader name, destroyed on Dispose
    public void MaterialFactoryCachesAndDisposes()
    {
        var f = new MaterialFactory();
        var bloom = f.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, f.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        var grain = f.Get("Grain");
        Assert.NotSame(bloom, grain);
        f.Dispose();
        Engine.Frame();
        // Object.Destroy acts at the end of the frame, so one frame is run before both materials
        // read as null.
        Assert.True(bloom == null && grain == null);
        Assert.NotSame(bloom, f.Get("Hidden/Post FX/Bloom"));
        // After Dispose, Get builds a new material instead of returning the destroyed one, and an
        // empty name throws.
        Assert.Throws<ArgumentException>(() => f.Get(""));
    }

    [Fact] // 30: info shows and hides its panel; restart reloads the gameplay scene
    public void InfoAndRestart()
    {
        Assert.True(On("InfoPanel"));
        Do("click InfoClose");
        Assert.False(On("InfoPanel"));
        Do("click InfoBtn");
        Assert.True(On("InfoPanel"));
        var gm = Go("GameManager");
        Do("click RestartBtn", "wait 0.1");
        Assert.True(gm == null);
        Assert.Equal(1, Application.loadedLevel);
        // After the reload a new GameManager is active in scene 1.
        Assert.True(On("GameManager"));
    }
}
