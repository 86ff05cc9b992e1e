/*
 * Plays whole game flows through the Play and Engine helpers and checks the ads, by counting lines
 * in Play.Log, together with the game state each flow leaves. Several tests set
 * GameManager.Instance fields or PlayerPrefs just before the shot or click under test, and the
 * asserted texts and levels are those expected from these values.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    static int Count(string text)
    {
        // Escaping makes the text literal; matches anywhere in the whole log are counted.
        return Regex.Matches(Play.Log.ToString(), Regex.Escape(text)).Count;
    }

    [Fact]
    public void ContinueShowsARewardedVideoAndResumesPlay()
    {
        GameScript game = Play.Begin();
        // 64 bottles are expected to show as 25%.
        GameManager.Instance.bottleCount = 64;
        Play.Shoot(Play.Piece(game.SingleObstacles[0]));
        Play.Click(game.continueBtn);
        Assert.Equal(1, Count("AdMob rewarded video shown"));
        Assert.Equal("25%", Play.Text("PercentageText"));
        // restartBtn resumes play on the same GameScript, with the overlay hidden and time running
        // again.
        Play.Click(game.restartBtn);
        Engine.Step();
        Assert.Same(game, Play.Game);
        Assert.False(game.blackOverlay.activeSelf);
        Assert.True(GameManager.Instance.continuedAlready);
        Assert.Equal(1f, Time.timeScale);
        // isAllowed is false after 50 steps and true by 65; restartBtn becomes interactable again
        // only between 65 and 125 steps.
        Engine.Step(50);
        Assert.False(GameManager.Instance.isAllowed);
        Engine.Step(15);
        Assert.True(GameManager.Instance.isAllowed);
        Assert.False(game.restartBtn.GetComponent<Button>().interactable);
        Engine.Step(60);
        Assert.True(game.restartBtn.GetComponent<Button>().interactable);
    }

    [Fact]
    public void RewardedVideoFallsBackToUnityAdsWhenAdMobsIsUsedUp()
    {
        Play.Launch();
        GoogleMobileAdsDemoScript ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<GoogleMobileAdsDemoScript>();
        // The second request, after one video and a step, goes to Unity Ads and sets the reward
        // flag.
        ads.ShowRewardBasedVideo();
        Engine.Step();
        ads.ShowRewardBasedVideo();
        Assert.Equal(1, Count("Unity Ads shows rewardedVideo"));
        Assert.True(GameManager.Instance.reward);

        // Leaving the app mid-video sets rewardedFailed, and the next step clears it again.
        ads.HandleRewardBasedVideoLeftApplication(null, EventArgs.Empty);
        Assert.True(GameManager.Instance.rewardedFailed);
        Engine.Step();
        Assert.False(GameManager.Instance.rewardedFailed);
    }

    [Fact]
    public void CancelFailsTheLevelStopsTimeAndSavesTheLevelToReplay()
    {
        GameScript game = Play.Begin(4);
        GameManager.Instance.bottleCount = 200;
        game.FireBtn.SetActive(true);
        Play.Shoot(Play.Piece(game.SingleObstacles[1]));
        // Cancelling stores 4, the level being played, over the 5 set here.
        PlayerPrefs.SetInt("LevelCount", 5);
        Play.Click(game.cancelBtn);
        Assert.False(game.FireBtn.activeSelf);
        Assert.Equal(0f, Play.Find("meter").GetComponent<Image>().fillAmount);
        Assert.True(game.LevelFailText.activeSelf && game.restartBtn.activeSelf);
        Assert.Equal("78%", Play.Text("PercentageText"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelCount"));
        Assert.False(game.continueBtn.activeSelf);
    }

    [Fact]
    public void EverySecondFailureShowsAnAdUnityAndAdMobInTurn()
    {
        GameScript game = Play.Launch();
        // Failures 1 to 4 give none, a Unity video, none and an AdMob interstitial.
        game.CancelFunction();
        Assert.Equal(0, Count("Unity Ads shows a video"));
        game.CancelFunction();
        Assert.Equal(1, Count("Unity Ads shows a video"));
        game.CancelFunction();
        game.CancelFunction();
        Assert.Equal(1, Count("Unity Ads shows a video"));
        Assert.Equal(1, Count("AdMob interstitial shown"));
    }

    [Fact]
    public void NextLevelShowsAnInterstitialAndReloadsTheNextLevel()
    {
        GameScript game = Play.Begin();
        Play.Shoot(Play.Bottle(0, 0, 0));
        PlayerPrefs.SetInt("LevelCount", 2);
        game.NextLevelBtn.SetActive(true);
        Play.Click(game.NextLevelBtn);
        Assert.Equal(1, Count("AdMob interstitial shown"));
        // The log must show the interstitial before the next one is loaded; (.|\n) lets the
        // pattern span log lines.
        Assert.Matches("shown(.|\n)*interstitial loaded", Play.Log.ToString());
        // Two steps give a new GameScript with score, bottle count and the restarting flag reset.
        Engine.Step(2);
        Assert.NotSame(game, Play.Game);
        Assert.Equal("2", Play.Text("LevelNumberText"));
        Assert.Equal(0, GameManager.Instance.score);
        Assert.Equal(0, GameManager.Instance.bottleCount);
        Assert.False(GameManager.Instance.isRestarting);
    }

    [Fact]
    public void RetryReplaysTheLevelWithTheFailureAdCadence()
    {
        GameScript game = Play.Begin(3);
        Play.Shoot(Play.Piece(game.SingleObstacles[9]));
        Play.Click(game.restartBtn);
        Engine.Step(2);
        Assert.Equal("3", Play.Text("LevelNumberText"));
        Assert.True(GameManager.Instance.isRestarting);
        Assert.False(GameManager.Instance.secondChance);
        // Only the second retry shows a Unity video, as with cancelling.
        Assert.Equal(0, Count("Unity Ads shows a video"));
        Play.Game.RestartGame(true);
        Assert.Equal(1, Count("Unity Ads shows a video"));
    }
}
