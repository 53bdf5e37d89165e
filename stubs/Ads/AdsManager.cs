// Stand-in for the ads, analytics and billing manager: prints the ads and events it would show or log;
// the store answers unpaid and a rewarded video counts as watched.
using UnityEngine;

public enum RewardVideoResults { Success, Failed, Skipped }

public enum RewardType { Cash }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public event System.Action<bool, string> OnItemPurchased;
    public event System.Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    // Test hooks only: the store answers paid / no rewarded video is available.
    internal bool storeAnswersPaid;
    internal bool noRewardedVideo;

    void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void ShowAd(string ad)
    {
        print(PlayerPrefs.GetString("RemoveAds") == "true" ? "Ads removed: no " + ad : "Ad: " + ad);
    }

    public void ShowBanner() { ShowAd("show banner"); }
    public void HideBanner() { print("Ad: hide banner"); }
    public void OnLoading() { ShowAd("interstitial (loading)"); }
    public void OnSettingsScreen() { ShowAd("interstitial (settings)"); }
    public void OnExitScreen() { ShowAd("interstitial (exit)"); }
    public void OnGameComplete() { ShowAd("interstitial (game complete)"); }
    public void OnHomeButton() { ShowAd("interstitial (home)"); }

    public void SetEvent(string eventName)
    {
        print("Analytics event: " + eventName);
    }

    public void PurchaseProduct(string sku)
    {
        print("Purchase: " + sku + (storeAnswersPaid ? " paid" : " not paid"));
        OnItemPurchased?.Invoke(storeAnswersPaid, sku);
    }

    public bool hasUnityAds_RewardedVideo()
    {
        return !noRewardedVideo;
    }

    public void ShowUnityAds_RewardedVideo(RewardType type, int value)
    {
        var result = noRewardedVideo ? RewardVideoResults.Failed : RewardVideoResults.Success;
        print("Rewarded video: " + result + " " + type + " " + value);
        OnRewardedVideoCallBack?.Invoke(result, type, value);
    }
}
