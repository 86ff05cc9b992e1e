/*
 * Requests a rewarded video as soon as the component starts and subscribes its handlers to the
 * ad's events. ShowRewardBasedVideo plays the ad if it has loaded, and otherwise calls
 * ShowAds.Instance.ShowRewardedVideo instead. Results reach the game only through GameManager
 * flags: a granted reward sets reward, leaving the app sets rewardedFailed, and the other handlers
 * just log.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Example script showing how to invoke the Google Mobile Ads Unity plugin.

/// <summary>
/// MonoPInvokeCallback attribute prevents IL2CPP from stripping its methods and attributes.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class MonoPInvokeCallbackAttribute : Attribute {
  /// <summary>
  /// The type argument is accepted and discarded; only the attribute's presence on a method
  /// matters.
  /// </summary>
  public MonoPInvokeCallbackAttribute(Type type) {}
}

public class GoogleMobileAdsDemoScript : MonoBehaviour {

  /// <summary>
  /// Taken from the plugin's shared RewardBasedVideoAd.Instance in Start, before any load or show.
  /// </summary>
  private RewardBasedVideoAd rewardBasedVideo;

  private static string outputMessage = string.Empty;

  /// <summary>
  /// Passed as the ad unit to every LoadAd call; set it in the Inspector to the unit to load.
  /// </summary>
  public string adUnitId = "YOUR_AD_UNIT_ID";

#region UI elements
  public static string OutputMessage {
    set { outputMessage = value; }
  }

#endregion
  public void Start() {

    rewardBasedVideo = RewardBasedVideoAd.Instance;
    RequestRewardBasedVideo();

    // iOS-specific: pause the app while an ad is shown.
    MobileAds.SetiOSAppPauseOnBackground(true);

    rewardBasedVideo.OnAdRewarded                += this.HandleRewardBasedVideoRewarded;
    rewardBasedVideo.OnAdLoaded                  += this.HandleRewardBasedVideoLoaded;
    rewardBasedVideo.OnAdFailedToLoad            += this.HandleRewardBasedVideoFailedToLoad;
    rewardBasedVideo.OnAdOpening                 += this.HandleRewardBasedVideoOpened;
    rewardBasedVideo.OnAdStarted                 += this.HandleRewardBasedVideoStarted;
    rewardBasedVideo.OnAdClosed                  += this.HandleRewardBasedVideoClosed;
    rewardBasedVideo.OnAdLeavingApplication      += this.HandleRewardBasedVideoLeftApplication;
    
  }

  public void Update() { }

  // Returns a plain ad request.
  private AdRequest CreateAdRequest() {
    return new AdRequest.Builder().Build();
  }

  private void RequestRewardBasedVideo() {
    this.rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), this.adUnitId);
  }

  /// <summary>
  /// Plays the rewarded video only when IsLoaded reports it ready; otherwise it falls back to
  /// ShowAds and logs that the ad isn't ready.
  /// </summary>
  public void ShowRewardBasedVideo() {
    if (this.rewardBasedVideo.IsLoaded()) {
      this.rewardBasedVideo.Show();
    }
    else {
      ShowAds.Instance.ShowRewardedVideo();
      print("Reward based video ad is not ready yet");
    }
  }

#region RewardBasedVideo callback handlers

  public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
    print("HandleRewardBasedVideoLoaded event received");
  }

  public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
    print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
  }

  public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
    print("HandleRewardBasedVideoOpened event received");
  }

  public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
    print("HandleRewardBasedVideoStarted event received");
  }

  public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
    print("HandleRewardBasedVideoClosed event received");
  }

  /// <summary>
  /// Only the reward flag is set; the amount and type in args are not read.
  /// </summary>
  public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
    GameManager.Instance.reward = true;
  }

  public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
    print("HandleRewardBasedVideoLeftApplication event received");
    // Leaving the application during the ad is recorded as a failed reward for other code to
    // check.
    GameManager.Instance.rewardedFailed = true;
  }

#endregion
}
