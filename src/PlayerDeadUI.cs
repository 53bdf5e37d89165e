/*
 * Shows the death screen. Each time it is enabled, it shows the watch-video panel, restarts a
 * countdown from timeToPay and rewires both buttons. Update counts down and, once the timer passes
 * zero, swaps to the pay-cash panel. setDetails fills in the fine and types the recovery message.
 * Either button recovers the player through the game manager and hides the screen; paying also
 * deducts the fine from cash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayerDeadUI : MonoBehaviour
{
    private float timer;
    public Text TimeTxt;
    public Text descriptionTxt;
    public Text fineTxt;
    public Button PayFineBtn;
    public Button WatchVideoBtn;
    public GameObject PayCashPanel;
    public GameObject WatchVideoPanel;
    /// <summary>
    /// Each opening counts down from this again.
    /// </summary>
    public float timeToPay = 5f;
    private bool timesUp;
    private int fine;
    private string des = string.Empty;
    void OnEnable()
    {
        WatchVideoPanel.SetActive(true);
        PayCashPanel.SetActive(false);
        timer = timeToPay;
        timesUp = false;
        PayFineBtn.onClick.RemoveAllListeners();
        PayFineBtn.onClick.AddListener(() => { payingRecoveryFee(); });

        WatchVideoBtn.onClick.RemoveAllListeners();
        WatchVideoBtn.onClick.AddListener(() => { watchVideo(); });
    }
    public void setDetails(string _recoverMsg, int _fine)
    {
        fineTxt.text = _fine.ToString();
        fine = _fine;
        StopAllCoroutines();
        StartCoroutine(typeDescription(_recoverMsg));
    }
    void Update()
    {
        if (timesUp == false)
        {
            timer -= Time.deltaTime;
            // Dropping below zero clamps the timer and sets timesUp, so the panel swap happens
            // only once and Update stops changing the text.
            if (timer < 0f)
            {
                timer = 0f;
                timesUp = true;
                WatchVideoPanel.SetActive(false);
                PayCashPanel.SetActive(true);
            }

            // The remaining seconds are shown as hours, minutes and seconds. 4.7 seconds displays
            // as 00h 00m 04s, because TimeSpan.Seconds drops the fraction.
            System.TimeSpan t = System.TimeSpan.FromSeconds(timer);
            string answer = string.Format("{0:D2}h {1:D2}m {2:D2}s",
                    t.Hours,
                    t.Minutes,
                    t.Seconds);
            TimeTxt.text = answer;
        }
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
    }
    void watchVideo(){
        GameManager.Instance.RecoverPlayer();
        gameObject.SetActive(false);
    }
    public void CallBackForVideo(bool status){
        if(status){
        }
    }
    void payingRecoveryFee(){
        EventHandlers.updateCash(-fine);
        GameManager.Instance.RecoverPlayer();
        gameObject.SetActive(false);
    }
}
