/*
 * Shows a one-button alert. Setup fills the three texts, stores the action and activates the
 * panel, which makes OnEnable attach the click handler. DoAction acts only on "ok", which hides
 * the panel again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlertBox : MonoBehaviour
{
    public Text titleTxt, descTxt,btnTxt;
    public Button actionBtn; 
    public string actionOfBtn=string.Empty;

    void OnEnable()
    {
        // Clearing first stops listeners from piling up across enables.
        actionBtn.onClick.RemoveAllListeners();
        actionBtn.onClick.AddListener(() =>
        {
            DoAction();
        });
    }

    void OnDisable()
    {
        actionBtn.onClick.RemoveAllListeners();
    }

    public void Setup(string title, string des, string btnString, string action = "ok")
    {

        titleTxt.text = title;
        descTxt.text = des;
        btnTxt.text = btnString;
        actionOfBtn = action;
        gameObject.SetActive(true);
    }

    void DoAction()
    {
        if (actionOfBtn.Equals("ok")) 
        {
            gameObject.SetActive(false);
        }
    }
}
