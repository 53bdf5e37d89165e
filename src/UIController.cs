using UnityEngine;

/// <summary>
/// Main menu helper that BaseUI finds: the alert box, the loading panel and the level selection screen.
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject MissionSelection;
    public AlertBox alertBox;
    public SceneLoading loadingPanel;

    public void setAlert(string title, string description, string button, string action)
    {
        alertBox.Setup(title, description, button, action);
    }

    /// <summary>
    /// The panel is shown first, so its OnEnable resets the bar before the load starts.
    /// </summary>
    public void OpenScene(string sceneName)
    {
        loadingPanel.gameObject.SetActive(true);
        loadingPanel.OpenScene(sceneName);
    }
}
