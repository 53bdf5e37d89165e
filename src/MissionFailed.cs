/*
 * Shows the mission-failed panel. Enabling it rewires and hides its two buttons and resets the
 * game manager's mission state. setDetails then stores the bonus and types the failure message one
 * character per frame before showing the buttons. Both buttons credit the stored bonus through the
 * game manager. Accept notifies the ad manager and returns to the main menu, restart reopens the
 * GamePlay scene; each goes through the LoadingPanel prefab and then hides this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionFailed : MonoBehaviour
{
    public Text objTxt;
    public Text descriptionTxt;
    public Text rewardTxt;
    public Button AcceptBtn;
    public Button RestartBtn;

    private string des;
    private int reward;
    void OnEnable()
    {
        //add button events
        AcceptBtn.onClick.RemoveAllListeners();
        AcceptBtn.onClick.AddListener(() => { AcceptReward(); });
        // The button stays hidden until the message has been fully typed out.
        AcceptBtn.gameObject.SetActive(false);
        GameManager.Instance.ResetMissionState();

        RestartBtn.onClick.RemoveAllListeners();
        RestartBtn.onClick.AddListener(() => { RestartGame(); });
        RestartBtn.gameObject.SetActive(false);
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    public void setDetails(string _missionObj, string _fialedMsg, int _bonus)
    {
        objTxt.text = _missionObj;
        rewardTxt.text = _bonus.ToString();
        reward = _bonus;
        // Cancelling the previous typing run makes a second call restart the message from empty.
        StopAllCoroutines();
        StartCoroutine(typeDescription(_fialedMsg));
    }
    IEnumerator typeDescription(string desc)
    {
        des = desc;
        descriptionTxt.text = string.Empty;
        foreach (char c in des)
        {
            descriptionTxt.text += c;
            yield return new WaitForEndOfFrame();
        }
        AcceptBtn.gameObject.SetActive(true);
        RestartBtn.gameObject.SetActive(true);
    }
    void AcceptReward()
    {
        GameManager.Instance.AcceptReward(reward);
        GoToMainMenu();
    }
    void GoToMainMenu()
    {
        // This path does not advance the mission; it only notifies the ad manager and loads the
        // main menu.
        AdsManager.Instance.OnHomeButton();
        AdsManager.Instance.ShowBanner();
        if (Resources.Load("LoadingPanel") == null){
            print("Please Check the prefab , it is available or not , or have changed the name of the prefab" );
            return;
        }
            GameObject LoadPanel = Instantiate(Resources.Load("LoadingPanel")) as GameObject;
            LoadPanel.transform.SetParent(transform.root, false);
            LoadPanel.GetComponent<SceneLoading>().OpenScene("MainMenu");
            gameObject.SetActive(false);
    }

    void RestartGame() {
        // The bonus is credited on restart as well as on accept.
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
