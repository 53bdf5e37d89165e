/*
 * Confirmation dialog that quits the application on yes; the handler is attached only while the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitUI : MonoBehaviour
{
    public Button yesButton;
    public Button noButton;


    void OnEnable()
    {
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(() => { YesClicked(); });
    }

    void OnDisable()
    {
        yesButton.onClick.RemoveAllListeners();
    }

    void YesClicked()
    {
        Application.Quit(); 
    }

}
