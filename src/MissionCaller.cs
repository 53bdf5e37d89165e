/*
 * Incoming call panel: each enable picks a random caller line and types it out character by
 * character, then types a random player reply. Yes and No forward to GameManager.acceptCall or
 * declineCall and hide this panel and its parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionCaller : MonoBehaviour {

    public string[] callerMessages;
    public string[] playerMessages;

    public Text playerMsg;
    public Text callerMsg;

    public Button yesBtn;
    public Button noBtn;

    void OnEnable()
    {
        yesBtn.onClick.RemoveAllListeners();
        yesBtn.onClick.AddListener(() => OnYesPress());

        noBtn.onClick.RemoveAllListeners();
        noBtn.onClick.AddListener(() => OnNoPress());
       
        playerMsg.text = string.Empty;
        int callerIndex = Random.Range(0, callerMessages.Length);
        // Stopping earlier coroutines keeps a re-enable from typing two messages into the same
        // text.
        StopAllCoroutines();
        StartCoroutine(typeMessageCaller(callerMessages[callerIndex]));
    }
    IEnumerator typeMessageCaller(string msg)
    {
        callerMsg.text = string.Empty;
        foreach (char c in msg)
        {
            // The wait is far shorter than a frame, so about one character appears per frame.
            yield return new WaitForSeconds(0.0001f);
            callerMsg.text += c;
        }
        int playerIndex = Random.Range(0, playerMessages.Length);
        StartCoroutine(typeMessagePlayer(playerMessages[playerIndex]));
    }
    IEnumerator typeMessagePlayer(string msg)
    {
        playerMsg.text = string.Empty;
        foreach (char c in msg)
        {
            yield return new WaitForSeconds(0.0001f);
            playerMsg.text += c;
        }
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    public void OnYesPress()
    {
        GameManager.Instance.acceptCall();
        gameObject.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    public void OnNoPress()
    {
        GameManager.Instance.declineCall();
        this.gameObject.transform.parent.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
