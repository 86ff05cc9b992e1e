/*
 * Drives a started game through firing, hits and MegaFire blasts, then checks the meter, the
 * counters, the platform moves and the stage ends that follow. Each test starts from Play.Begin,
 * which reloads the scene, clears saved prefs and waits until shooting is allowed, so tests share
 * no state and run one at a time. Hits are made by passing a ball or blast straight to
 * Physics.Contact and then stepping frames with Engine.Step, so the frame counts are part of what
 * is checked.
 */
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShootingTests
{
    [Fact]
    public void HoldingFireShootsBallsAndHeatsTheMeterOnlyOnBottles()
    {
        GameScript game = Play.Begin();
        Image meter = Play.Find("meter").GetComponent<Image>();
        GameObject ball = Play.Fire();
        Assert.Same(game.Gun, ball.transform.parent);
        // The ball leaves with a force of 400 along z, compared to three decimal places.
        Assert.Equal(400f, ball.GetComponent<Rigidbody>().force.z, 3);
        // The meter is still empty after a shot has left the gun; only the bottle hit below heats
        // it.
        Assert.Equal(0f, meter.fillAmount);

        // Contact is made by hand, so the first bottle of stage 0, platform 0 is hit at once, with
        // no flight time.
        Physics.Contact(ball, Play.Bottle(0, 0, 0));
        Input.SetMouseButton(0, true);
        Engine.Step(10);
        // After one bottle hit and ten held frames, the meter reads 0.25.
        Assert.Equal(0.25f, meter.fillAmount, 3);
        Assert.True(Play.Find("heatOverlay").GetComponent<Image>().color.a > 0);
        Assert.True(Play.Find("underFire_p").GetComponent<ParticleSystem>().isPlaying);
        Input.SetMouseButton(0, false);
        Engine.Step(10);
        // Ten released frames cool it from 0.25 to 0.225, a drop of 0.025.
        Assert.Equal(0.225f, meter.fillAmount, 3);

        Input.SetMouseButton(0, true);
        Engine.Step(40);
        // After forty more held frames, MegaFire is shown and can be tapped.
        Assert.True(game.FireBtn.activeSelf);
        Assert.True(game.FireBtn.GetComponent<Button>().interactable);
    }

    [Fact]
    public void MegaBlastClearsEverySolidBottleOfThePlatformItMeets()
    {
        GameScript game = Play.Begin(2);
        // A ball takes one bottle first, and the blast clears the other fifteen: 1 + 15 = 16
        // bottles, and at level 2 that is 16 × 2 = 32 points.
        Play.Shoot(Play.Bottle(0, 0, 0));
        GameObject ball = Play.Fire();
        // The button is shown by hand, as a full meter would show it. Clicking it stops shooting,
        // makes the obstacle piece a trigger, empties the meter and starts a camera shake.
        game.FireBtn.SetActive(true);
        Play.Click(game.FireBtn);
        Assert.False(GameManager.Instance.isAllowed);
        Assert.True(Play.Piece(game.SingleObstacles[3]).GetComponent<Collider>().isTrigger);
        Assert.Equal(0f, Play.Find("meter").GetComponent<Image>().fillAmount);
        Assert.NotEqual(CameraShakeState.Inactive, CameraShaker.Instance.State);
        Engine.Step();
        // One frame later, the ball that was in flight is no longer a child of the gun.
        Assert.Null(ball.transform.parent);

        GameObject blast = Play.Blast();
        Assert.True(GameManager.Instance.isAllowed);
        Physics.Contact(blast, Play.Bottle(0, 0, 5));
        Assert.Equal(16, GameManager.Instance.bottleCount);
        Assert.Equal(32, GameManager.Instance.score);
        // Bottle 15, which was never touched, is hidden too, so one contact clears the whole
        // platform.
        Assert.False(Play.Bottle(0, 0, 15).GetComponent<MeshRenderer>().enabled);
        Assert.False(GameManager.Instance.isAllowed);
        // Sixty frames move play to platform 1 with shooting still off. Sixty more make the
        // obstacle solid again and allow shooting.
        Engine.Step(60);
        Assert.Equal(1, GameManager.Instance.currentPlatform);
        Assert.False(GameManager.Instance.isAllowed);
        Engine.Step(60);
        Assert.False(Play.Piece(game.SingleObstacles[3]).GetComponent<Collider>().isTrigger);
        Assert.True(GameManager.Instance.isAllowed);
    }

    [Fact]
    public void MegaBlastOnTheBossPinCountsTenHits()
    {
        GameScript game = Play.Begin();
        // The boss hit count starts at 10, so a blast worth ten hits should bring it to 20.
        GameManager.Instance.bossBottleHitCount = 10;
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Physics.Contact(Play.Blast(), game.BossPin);
        // No ball is left under the gun once the blast has hit.
        Assert.DoesNotContain(game.Gun.Cast<Transform>(), child => child.tag == "bullet");
        Assert.Equal(20, GameManager.Instance.bossBottleHitCount);
        Assert.Equal(50, GameManager.Instance.score);
        Assert.Equal(0, GameManager.Instance.stageCount);

        // The second blast ends the stage: stageCount becomes 1, bottleCount becomes 32 and the
        // pin's collider is switched off.
        Physics.Contact(Play.Blast(), game.BossPin);
        Assert.Equal(1, GameManager.Instance.stageCount);
        Assert.Equal(32, GameManager.Instance.bottleCount);
        Assert.False(game.BossPin.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void ShootingBottlesScoresAndMovesToTheNextPlatform()
    {
        // At level 3 each bottle scores 3: "03" after one bottle and "48" after sixteen, since 16
        // × 3 = 48.
        GameScript game = Play.Begin(3);
        Play.Shoot(Play.Bottle(0, 0, 0));
        Assert.Equal("03", Play.Text("ScoreCountText"));
        Assert.Equal("01", Play.Text("BottleCountText"));
        Assert.False(Play.Bottle(0, 0, 0).GetComponent<MeshRenderer>().enabled);
        Assert.True(Play.Bottle(0, 0, 0).transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        for (int i = 1; i < 10; i++)
        {
            Play.Shoot(Play.Bottle(0, 0, i));
        }
        GameObject texts = Play.Find("EncouragingTexts");
        Assert.True(texts.GetComponent<Animator>().GetBool("scaleText"));
        Assert.Equal(1, texts.transform.Cast<Transform>().Count(t => t.GetComponent<Image>().enabled));
        // The two animation event methods are called in order through SendMessage. Afterwards the
        // bool is cleared, every text image is hidden and the text sound is playing.
        texts.SendMessage("PlayTextSound");
        texts.SendMessage("ChangeAnimBool");
        Assert.False(texts.GetComponent<Animator>().GetBool("scaleText"));
        Assert.Equal(0, texts.transform.Cast<Transform>().Count(t => t.GetComponent<Image>().enabled));
        Assert.True(texts.GetComponent<AudioSource>().isPlaying);

        for (int i = 10; i < 16; i++)
        {
            Play.Shoot(Play.Bottle(0, 0, i));
        }
        Assert.Equal("48", Play.Text("ScoreCountText"));
        Assert.False(GameManager.Instance.isAllowed);
        Engine.Step(90);
        Assert.Equal(1, GameManager.Instance.currentPlatform);
        // After ninety frames the rod has moved down one platform, from 4.21 by 1.44 to 2.77.
        Assert.Equal(4.21f - 1.44f, game.rod[0].transform.localPosition.y, 3);
        Assert.True(GameManager.Instance.isAllowed);
    }

    [Fact]
    public void BallsOnlyKnockOnWoodAndScoreNothingWhileShootingIsStopped()
    {
        GameScript game = Play.Begin();
        // Child 16 comes after the sixteen bottles at indices 0 to 15. A hit on it plays the wood
        // sound and scores nothing.
        Play.Shoot(Play.Platform(0, 0).transform.GetChild(16).gameObject);
        Assert.True(Play.Find("wood1").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, GameManager.Instance.score);

        GameObject ball = Play.Fire();
        // Shooting is switched off after the ball has left. The bottle hit then counts nothing and
        // leaves the bottle's collider on, but the ball is still detached.
        GameManager.Instance.isAllowed = false;
        Physics.Contact(ball, Play.Bottle(0, 0, 0));
        Engine.Step();
        Assert.Null(ball.transform.parent);
        Assert.Equal(0, GameManager.Instance.bottleCount);
        Assert.True(Play.Bottle(0, 0, 0).GetComponent<Collider>().enabled);
    }

    [Fact]
    public void TheBossPinEndsTheFirstStageThenTheLevel()
    {
        GameScript game = Play.Begin();
        // The high score is preset to 60, and platform 6 with 96 bottles stands for six cleared
        // platforms. Twenty-five boss shots add 32 more bottles, so 96 + 32 = 128.
        PlayerPrefs.SetInt("HighScore", 60);
        GameManager.Instance.currentPlatform = 6;
        GameManager.Instance.bottleCount = 96;
        Play.Shoot(game.BossPin);
        Assert.NotNull(Play.Find("transparentPin").GetComponent<iTween>());
        Engine.Step(10);
        // The transparentPin tween ends within ten frames and leaves the pin scaled to zero.
        Assert.Null(Play.Find("transparentPin").GetComponent<iTween>());
        Assert.Equal(Vector3.zero, Play.Find("transparentPin").transform.localScale);
        for (int i = 1; i < 25; i++)
        {
            Play.Shoot(game.BossPin);
        }
        Assert.Equal(128, GameManager.Instance.bottleCount);
        Assert.Equal(50, GameManager.Instance.score);
        Assert.True(Play.Find("coins_p").GetComponent<ParticleSystem>().isPlaying);
        // The vibration is checked in the console output that Play.Launch captured.
        Assert.Contains("Handheld vibrates", Play.Log.ToString());
        Assert.Same(game.PinMat1, Play.Bottle(1, 0, 0).GetComponent<MeshRenderer>().material);

        // Nine seconds at sixty frames each turn the stages 180 degrees, raise the next rod to
        // 4.21 and set the second obstacle at height 0.
        Engine.Step(60 * 9);
        Assert.Equal(180f, game.Stages.transform.localEulerAngles.y, 3);
        Assert.Equal(4.21f, game.rod[1].transform.localPosition.y);
        Assert.Equal(0f, Play.Find("SingleObstacles1").transform.position.y, 3);
        Assert.True(GameManager.Instance.isAllowed);

        GameManager.Instance.currentPlatform = 6;
        for (int i = 0; i < 25; i++)
        {
            Play.Shoot(game.BossPin1);
        }
        // Clearing the second boss pin finishes the level. LevelCount moves from 1 to 2, and the
        // high score of 100 replaces the preset 60.
        Assert.True(GameManager.Instance.LevelFinished);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCount"));
        Assert.Equal(100, PlayerPrefs.GetInt("HighScore"));
    }
}
