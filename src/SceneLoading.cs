/*
 * Shows the progress of an asynchronous scene load. Enabling restores the time scale and resets
 * the bar and the percentage to zero. OpenScene starts loading a scene by name or by build index,
 * and Update copies the load progress into the bar and text until the operation is done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SceneLoading : MonoBehaviour
{
    public float percentage;
    public float fillerAmount;

    public Text PercentageTxt;
    public Image BarFiller;

    public bool ShowAds;


    private bool isLoadingScene;

    private AsyncOperation AsyncLoading;

    void OnEnable()
    {
        Time.timeScale = 1;
        percentage = 0;
        fillerAmount = 0;
        PercentageTxt.text = Mathf.RoundToInt(percentage).ToString("00") + "%";
        BarFiller.fillAmount = fillerAmount;
    }
    //openScene By Name
    public void OpenScene(string SceneName)
    {
        AsyncLoading = Application.LoadLevelAsync(SceneName);
        if (AsyncLoading != null)
        {
            isLoadingScene = true;
        }
    }
    //overrides the method to load the scene by its id
    public void OpenScene(int SceneID)
    {
        AsyncLoading = Application.LoadLevelAsync(SceneID);
        if (AsyncLoading != null)
        {
            isLoadingScene = true;
        }
    }

    void Update()
    {
        if (isLoadingScene && !AsyncLoading.isDone)
        {
            fillerAmount = AsyncLoading.progress;
            // Progress 0.45 becomes 45 and is shown as "45%". The "00" format pads single digits,
            // so 0.05 shows as "05%".
            percentage = fillerAmount * 100;
            BarFiller.fillAmount = fillerAmount;
            PercentageTxt.text = Mathf.RoundToInt(percentage).ToString("00") + "%";
            if (ShowAds)
            {
            }
        }

    }
}
