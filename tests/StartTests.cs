/*
 * Checks a launch from a fresh install: the title texts, the first tap that styles the scene for
 * the saved level and raises the rod, and a whole level played through Program.PlayLevel. Every
 * test calls Play.Launch, which clears saved prefs and can store a level, so the level passed in
 * decides what the tap picks.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartPlaysALevelToThePassScreenAndSavesTheNext()
    {
        Play.Launch();
        Assert.True(Program.PlayLevel());
        // 256 bottles is twice the 128 counted when the first stage ends in ShootingTests.
        Assert.Equal(256, GameManager.Instance.bottleCount);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCount"));
        // The prefs start cleared, so the saved high score is the score of this run.
        Assert.Equal(GameManager.Instance.score, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void TitleScreenReadsTheSavedLevelAndPreparesTheBottles()
    {
        Play.Launch();
        // With the prefs empty, the level reads as 1 and the best score as 0.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCount"));
        Assert.Equal("1", Play.Text("LevelNumberText"));
        Assert.Equal("0", Play.Text("BestCountText"));
        // The last bottle of stage 1, platform 5 already has its particle child before any tap.
        Assert.NotNull(Play.Bottle(1, 5, 15).transform.GetChild(0).GetComponent<ParticleSystem>());
        Assert.Contains("GameAnalytics progression Start game", Play.Log.ToString());
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());

        Play.Launch(7);
        Assert.Equal("7", Play.Text("LevelCountText"));
    }

    [Fact]
    public void FirstTapPicksTheLevelsObstacleAndRaisesTheRod()
    {
        GameScript game = Play.Launch(2);
        // The button is forced visible and blocked before the tap; the rod raise later makes it
        // interactable again.
        game.FireBtn.SetActive(true);
        game.FireBtn.GetComponent<Button>().interactable = false;
        game.FireBtn.GetComponent<Image>().raycastTarget = false;
        Play.Tap();
        Assert.Null(Play.Find("guideText"));
        Assert.Null(Play.Find("blackOverlay"));
        // At level 2 the tap picks SingleObstacles[3] and colour index 1.
        Assert.True(game.SingleObstacles[3].activeSelf);
        Assert.Equal(game.backgroundColors[1], game.bg.color);
        Assert.Equal(game.PinColors[1], game.PinMat.color);
        Assert.Same(game.PinLineMat1, game.BossPin.GetComponent<MeshRenderer>().sharedMaterials[1]);
        Assert.Same(game.PinLineMat2, game.BossPin1.GetComponent<MeshRenderer>().materials[1]);
        Assert.Contains(game.Launcher.GetComponent<MeshRenderer>().material, game.LauncherMaterials);
        Engine.Step(55);
        // After 55 frames the rod is still at 0 and shooting is off; 120 more frames bring it to
        // 4.21.
        Assert.Equal(0f, game.rod[0].transform.localPosition.y);
        Assert.False(GameManager.Instance.isAllowed);
        Engine.Step(120);
        Assert.Equal(4.21f, game.rod[0].transform.localPosition.y);
        Assert.Equal(0f, Play.Find("SingleObstacles").transform.position.y, 3);
        Assert.True(GameManager.Instance.isAllowed);
        Assert.True(game.FireBtn.GetComponent<Button>().interactable);
    }

    [Fact]
    public void LevelsEightToTenTakeADoubleObstacle()
    {
        GameScript game = Play.Launch(8);
        Play.Tap();
        // At level 8, index 2 of both double obstacle arrays is used and no single obstacle is
        // active.
        Assert.True(game.DoubleObstacles[2].activeSelf);
        Assert.True(game.DoubleObstacles1[2].activeSelf);
        Assert.DoesNotContain(game.SingleObstacles, o => o.activeSelf);
    }

    [Fact]
    public void LevelsAboveTwentyDrawAtRandomAndARetryReusesTheDraw()
    {
        GameScript game = Play.Launch(25);
        Play.Tap();
        Color background = game.bg.color, pin = game.PinMat.color;
        Assert.Same(game.PinLineMat2, game.BossPin1.GetComponent<MeshRenderer>().sharedMaterials[1]);
        bool single = game.SingleObstacles.Any(o => o.activeSelf);
        // At level 25 exactly one kind of obstacle, single or double, is active.
        Assert.NotEqual(single, game.DoubleObstacles.Any(o => o.activeSelf));

        game.RestartGame(true);
        Engine.Step();
        // Play.Game is looked up again after the restart, so the later checks read the scene's
        // current GameScript.
        game = Play.Game;
        Engine.Step();
        Play.Tap();
        Assert.Equal(background, game.bg.color);
        Assert.Equal(pin, game.PinMat.color);
        Assert.Equal(single, game.SingleObstacles.Any(o => o.activeSelf));
    }
}
