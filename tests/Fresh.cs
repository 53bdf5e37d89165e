/*
 * Base class for the xunit menu and gameplay tests, with parallel test runs turned off for the
 * whole assembly. Its constructor registers the scenes and resets the shared engine state, prefs,
 * time scale and level number. It then loads scene 0 and runs one frame, so each test begins on a
 * settled main menu. The static helpers drive the game through text commands and read back
 * objects, labels, positions, cash and the engine log. Dispose sets the ad hooks back to unpaid
 * and video available.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh main menu load with PlayerPrefs cleared.
public abstract class Fresh : IDisposable
{
    protected Fresh()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.HasQuit = false;
        Globals.currentLevelNumber = 1;
        // Hooks does nothing while no AdsManager instance exists, so on a first run this reset
        // only takes effect once a scene has created one.
        Hooks(false, false);
        Engine.Log.Clear();
        Engine.LoadScene(0);
        Engine.Frame();
    }

    public void Dispose() { Hooks(false, false); }

    protected static void Hooks(bool paid, bool noVideo)
    {
        // Returning early here lets tests call Hooks before any scene has made the AdsManager
        // without a null error.
        if (!AdsManager.Instance) return;
        AdsManager.Instance.storeAnswersPaid = paid;
        AdsManager.Instance.noRewardedVideo = noVideo;
    }

    protected static void Play() { Engine.LoadScene(1); Engine.Frame(); }
    protected static void Do(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
    protected static void Accept(string kind) { Do("goto PlayerSpawn", "goto MissionPoint_" + kind, "click OpenMission", "click AcceptMission"); }
    protected static void Kill(int n, string who = "Gangster") { for (int i = 0; i < n; i++) Do("send GameManager Update" + who + "Kills"); }
    /// <summary>
    /// GameObject.Find is tried first; if it gives null, Engine.Objects is scanned for an exact
    /// name match, and the `g &amp;&amp;` test skips destroyed entries.
    /// </summary>
    protected static GameObject Go(string n) { return GameObject.Find(n) ?? Engine.Objects.FirstOrDefault(g => g && g.name == n); }
    protected static bool On(string n) { var g = Go(n); return g != null && g.activeInHierarchy; }
    /// <summary>
    /// Throws when no object of that name is found or it has no Text component.
    /// </summary>
    protected static string Txt(string n) { return Go(n).GetComponent<Text>().text; }
    protected static Vector2 At(string n) { return ((RectTransform)Go(n).transform).anchoredPosition; }
    /// <summary>
    /// Only active objects are counted, so deactivated copies with the same name are left out.
    /// </summary>
    protected static int Count(string n) { return Engine.Objects.Count(g => g && g.name == n && g.activeInHierarchy); }
    protected static int Cash { get { return PlayerPrefs.GetInt("TotalCash"); } }
    protected static bool Logged(string s) { return Engine.Log.Any(l => l.Contains(s)); }
}
