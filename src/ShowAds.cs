using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

/// <summary>
/// Plain C# singleton, like GameManager, holding the AdMob interstitial and the Unity Ads videos.
/// </summary>
public class ShowAds
{
    public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public string unityGameId = "YOUR_UNITY_GAME_ID";
    private InterstitialAd interstitial;

    static ShowAds instance = null;

    /// <summary>
    /// Private, so every caller shares the single instance; the first interstitial is loaded here.
    /// </summary>
    private ShowAds()
    {
        Advertisement.Initialize(unityGameId);
        InitializeAdmobInterstitial();
    }
    public static ShowAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ShowAds();
            }
            return instance;
        }
    }

    public void InitializeAdmobInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowAdmobInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// A finished video gives the same reward as the AdMob one; a skipped or failed one is recorded
    /// as a failed rewarded view.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GameManager.Instance.reward = true;
        }
        else
        {
            GameManager.Instance.rewardedFailed = true;
        }
    }
}
