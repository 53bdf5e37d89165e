/*
 * Runs the mission-complete panel. When shown, it notifies the ad manager if one exists, rewires
 * and hides its three buttons, and resets the game manager's mission state. A caller then passes
 * the objective, description and reward to setDetails, which types the description one character
 * per frame and shows the buttons at the end. Each button credits the stored reward through the
 * game manager, then opens a scene through the LoadingPanel prefab and hides this panel. The
 * main-menu and next-mission paths also move the game controller to its next mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionCompleted : MonoBehaviour
{
    public Text objTxt;
    public Text descriptionTxt;
    public Text rewardTxt;
    public Button AcceptBtn;
    public Button RestartBtn;
    public Button NextButton;

    private string des;
    private int reward;
    void OnEnable()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameComplete();
            AdsManager.Instance.SetEvent("Mission_Complete");
        }
        //add button events
        AcceptBtn.onClick.RemoveAllListeners();
        // Listeners are cleared before adding, so enabling the panel again leaves exactly one
        // handler per button.
        AcceptBtn.onClick.AddListener(() => { AcceptReward(); });
        // The buttons stay hidden until typeDescription has finished, so no choice is offered
        // while the text is still appearing.
        AcceptBtn.gameObject.SetActive(false);

        RestartBtn.onClick.RemoveAllListeners();
        RestartBtn.onClick.AddListener(() => { RestartGame(); });
        RestartBtn.gameObject.SetActive(false);

        NextButton.onClick.RemoveAllListeners();
        NextButton.onClick.AddListener(() => { NextMission(); });
        NextButton.gameObject.SetActive(false);

        GameManager.Instance.ResetMissionState();
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    public void setDetails(string _missionObj, string _description, int _rewards)
    {
        objTxt.text = _missionObj;
        rewardTxt.text = _rewards.ToString();
        reward = _rewards;
        // Stopping an earlier typing run keeps two coroutines from appending into the same text
        // when setDetails is called again.
        StopAllCoroutines();
        StartCoroutine(typeDescription(_description));
    }
    IEnumerator typeDescription(string desc)
    {
        des = desc;
        descriptionTxt.text = string.Empty;
        foreach (char c in des)
        {
            descriptionTxt.text += c;
            // The text grows by one character per frame, so a 40-character description takes 40
            // frames before the buttons appear.
            yield return new WaitForEndOfFrame();
        }
        AcceptBtn.gameObject.SetActive(true);
        RestartBtn.gameObject.SetActive(true);
        NextButton.gameObject.SetActive(true);
    }
    void AcceptReward()
    {
        GameManager.Instance.AcceptReward(reward);
        GoToMainMenu();
    }
    void GoToMainMenu()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnHomeButton();
            AdsManager.Instance.SetEvent("MainMenu");
            AdsManager.Instance.ShowBanner();
        }
        // The next mission is set before the prefab check, so it still happens when that check
        // returns early.
        GameController.instance.SetNextMission();
        if (Resources.Load("LoadingPanel") == null){
            print("Please Check the prefab , it is available or not , or have changed the name of the prefab" );
            return;
        }
            // The loading panel is parented under this panel's root with worldPositionStays false,
            // so it keeps its own UI layout. It then starts the async scene load, and this panel
            // hides itself.
            GameObject LoadPanel = Instantiate(Resources.Load("LoadingPanel")) as GameObject;
            LoadPanel.transform.SetParent(transform.root, false);
            LoadPanel.GetComponent<SceneLoading>().OpenScene("MainMenu");
            gameObject.SetActive(false);
    }
    void RestartGame() {
        // Restart credits the reward but, unlike NextMission, does not move the game controller to
        // its next mission.
        GameManager.Instance.AcceptReward(reward);
        if (Resources.Load("LoadingPanel") == null){
            print("Please Check the prefab , it is available or not , or have changed the name of the prefab" );
            return;
        }
            GameObject LoadPanel = Instantiate(Resources.Load("LoadingPanel")) as GameObject;
            LoadPanel.transform.SetParent(transform.root, false);
            LoadPanel.GetComponent<SceneLoading>().OpenScene("GamePlay");
            gameObject.SetActive(false);
    }
    void NextMission()
    {
        GameController.instance.SetNextMission();
        GameManager.Instance.AcceptReward(reward);
        if (Resources.Load("LoadingPanel") == null){
            print("Please Check the prefab , it is available or not , or have changed the name of the prefab" );
            return;
        }
        GameObject LoadPanel = Instantiate(Resources.Load("LoadingPanel")) as GameObject;
        LoadPanel.transform.SetParent(transform.root, false);
        LoadPanel.GetComponent<SceneLoading>().OpenScene("GamePlay");
        gameObject.SetActive(false);

    }
}
