/*
 * Runs a timed penalty dialog. OnEnable restarts a countdown from timeToPay and shows the video
 * panel, and Update ticks it down and swaps to the cash panel once it passes zero. setDetails
 * stores the fine and types the message out one character per frame. Either button clears the
 * police status through GameManager and hides this object, but only paying deducts the stored
 * fine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BustedPolice : MonoBehaviour
{
    public Text TimeTxt = null;
    public Text descriptionTxt = null;
    public Text fineTxt = null;

    private float timer = 0f;

    public float timeToPay = 5f;
    private string des = string.Empty;

    public int FineValue = 250;

    public Button PayFineBtn;
    public Button WatchVideoBtn;

    private bool timesUp = false;

    public GameObject PayCashPanel;
    public GameObject WatchVideoPanel;

    private int fine = 0;


    void OnEnable()
    {
        WatchVideoPanel.SetActive(true);
        PayCashPanel.SetActive(false);
        timer = timeToPay;
        timesUp = false;
        // Clearing before adding keeps repeated enables from stacking handlers that would deduct
        // the fine several times per click.
        PayFineBtn.onClick.RemoveAllListeners();
        PayFineBtn.onClick.AddListener(() => { payingFine(); });
        WatchVideoBtn.onClick.RemoveAllListeners();
        WatchVideoBtn.onClick.AddListener(() => { watchVideo(); });
    }

    public void setDetails(string _bustedMsg, int _fine)
    {
        fineTxt.text = _fine.ToString();
        fine = _fine;
        // Stops any earlier typing coroutine so two messages never interleave characters in the
        // same text.
        StopAllCoroutines();
        StartCoroutine(typeDescription(_bustedMsg));
    }

    void Update()
    {
        if (!timesUp)
        {
            timer -= Time.deltaTime;
            // Clamping to zero keeps the display from going negative; 4.3 seconds left reads "00h
            // 00m 04s".
            if(timer < 0)
            {
                timer = 0;
                timesUp = true;
                WatchVideoPanel.SetActive(false);
                PayCashPanel.SetActive(true);
            }
            TimeSpan time = TimeSpan.FromSeconds(timer);
            string countDown = string.Format("{0:D2}h {1:D2}m {2:D2}s", time.Hours, time.Minutes, time.Seconds);
            TimeTxt.text = countDown;
        }
    }

    IEnumerator typeDescription(string desc)
    {
        des = desc;
        descriptionTxt.text = string.Empty;

        foreach (char chars in des)
        {
            descriptionTxt.text += chars;
            yield return new WaitForEndOfFrame();
        }
    }

    void watchVideo()
    {
        GameManager.Instance.setPoliceStatus(false);
        gameObject.SetActive(false);
    }

    public void CallBackForVideo(bool status)
    {
        if (status)
        {

        }
    }

    void payingFine()
    {
        // updateCash floors the total at zero, so a fine larger than the balance empties it.
        EventHandlers.updateCash(-fine);
        GameManager.Instance.setPoliceStatus(false);
        gameObject.SetActive(false);
    }
}
