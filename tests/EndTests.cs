/*
 * Checks the end of a level and its services: the pass screen, the rating prompt driven by the
 * ratecount and IsRated PlayerPrefs, screenshots on Return and the shared mediation clients.
 * FinishLevel seeds both rating keys, sets LevelFinished and runs 200 steps, past the 186 by which
 * the first test sees the pass screen. The screenshot test works in a new temporary folder and
 * restores the original working folder in finally.
 */
using System.IO;
using GoogleMobileAds.Api.Mediation.Vungle;
using GoogleMobileAds.Mediation;
using UnityEngine;
using Xunit;

public class EndTests
{
    static GameScript FinishLevel(int rateCount, int isRated)
    {
        GameScript game = Play.Begin();
        PlayerPrefs.SetInt("ratecount", rateCount);
        PlayerPrefs.SetInt("IsRated", isRated);
        GameManager.Instance.LevelFinished = true;
        Engine.Step(200);
        return game;
    }

    [Fact]
    public void AFinishedLevelShowsThePassScreenAndTheThirdAsksForARating()
    {
        GameScript game = Play.Begin();
        // One bottle gives the score of 1 in the analytics line and, being below the stored 40,
        // leaves the best count at 40.
        Play.Shoot(Play.Bottle(0, 0, 0));
        PlayerPrefs.SetInt("HighScore", 40);
        // ratecount 2 makes this finished level the one that asks for a rating.
        PlayerPrefs.SetInt("ratecount", 2);
        GameManager.Instance.LevelFinished = true;
        Engine.Step();
        Assert.Contains("GameAnalytics progression Complete game score 1", Play.Log.ToString());
        Assert.False(game.FireBtn.activeSelf);
        Assert.Equal(1, Play.Find("gun").transform.childCount);
        // The pass screen is still hidden at 171 steps and shown by 186.
        Engine.Step(170);
        Assert.False(game.NextLevelBtn.activeSelf);
        Engine.Step(15);
        Assert.True(game.NextLevelBtn.activeSelf && game.LevelPassText.activeSelf);
        Assert.Equal("40", Play.Text("BestCountText"));
        Assert.True(game.RateMenu.activeSelf);

        Play.Click(Play.Find("RateNowBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsRated"));
        Assert.False(game.RateMenu.activeSelf);
        Assert.Contains("details?id=" + Application.identifier, Play.Log.ToString());
    }

    [Fact]
    public void TheRateMenuWaitsForEveryThirdLevelAndNeverShowsOnceRated()
    {
        // Ratecount 0 brings no menu, and 2 brings none once IsRated is 1; Rate later hides the
        // menu without setting IsRated.
        Assert.False(FinishLevel(0, 0).RateMenu.activeSelf);
        Assert.False(FinishLevel(2, 1).RateMenu.activeSelf);
        GameScript game = FinishLevel(5, 0);
        Play.Click(Play.Find("RateLaterBtn"));
        Assert.False(game.RateMenu.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("IsRated"));
    }

    [Fact]
    public void ReturnSavesAScreenshotWithoutOverwritingOne()
    {
        string folder = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        try
        {
            // The earlier file must survive, so the shot takes the next free number, and a step
            // without a new press writes no third file.
            File.WriteAllText("screenshot1.png", "earlier");
            Play.Launch();
            Input.PressKey(KeyCode.Return);
            Engine.Step();
            Assert.Equal("earlier", File.ReadAllText("screenshot1.png"));
            Assert.True(File.Exists("screenshot2.png"));
            Engine.Step();
            Assert.False(File.Exists("screenshot3.png"));
        }
        finally
        {
            Directory.SetCurrentDirectory(folder);
        }
    }

    [Fact]
    public void MediationFactoriesHandOutTheSharedClientsThatKeepConsent()
    {
        VungleClientFactory.VungleInstance().UpdateConsentStatus(VungleConsent.ACCEPTED, "1.0.2");
        Assert.Equal(VungleConsent.ACCEPTED, VungleClientFactory.VungleInstance().GetCurrentConsentStatus());
        Assert.Equal("1.0.2", VungleClientFactory.VungleInstance().GetCurrentConsentMessageVersion());
        VungleClientFactory.VungleInstance().UpdateConsentStatus(VungleConsent.DENIED);
        Assert.Equal(VungleConsent.DENIED, VungleClientFactory.VungleInstance().GetCurrentConsentStatus());
        Assert.Same(AppLovinClientFactory.AppLovinInstance(), AppLovinClientFactory.AppLovinInstance());
    }
}
