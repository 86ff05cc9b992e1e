/*
 * Checks how obstacles turn and what a ball hitting one does: a first hit offers a second chance
 * that expires, a hit after continuing fails the level at once, and after a blast a ball removes
 * the obstacle's pieces instead.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    [Fact]
    public void ObstaclesSpinSingleOneWayAndDoubleRingsOpposite()
    {
        GameScript game = Play.Begin(1);
        Transform single = game.SingleObstacles[0].transform;
        float turned = single.localEulerAngles.y;
        Engine.Step(30);
        Assert.NotEqual(turned, single.localEulerAngles.y);

        game = Play.Begin(8);
        Transform ring0 = game.DoubleObstacles[2].transform.GetChild(0), ring1 = game.DoubleObstacles[2].transform.GetChild(1);
        float angle0 = ring0.localEulerAngles.y, angle1 = ring1.localEulerAngles.y;
        Engine.Step(30);
        Assert.NotEqual(angle0, ring0.localEulerAngles.y);
        // Equal and opposite turns: if ring0 goes from 0 to -20 degrees, ring1 must end 20 above
        // its start, to 3 decimal places.
        Assert.Equal(angle0 - ring0.localEulerAngles.y, ring1.localEulerAngles.y - angle1, 3);
    }

    [Fact]
    public void AnObstacleHitOffersASecondChanceThatRunsOut()
    {
        GameScript game = Play.Begin();
        // Two balls are fired but only the first touches the piece; afterwards the gun holds one
        // child.
        GameObject ball = Play.Fire();
        Play.Fire();
        Physics.Contact(ball, Play.Piece(game.SingleObstacles[0]));
        Engine.Step();
        Assert.Equal(1, Play.Find("gun").transform.childCount);
        Assert.False(GameManager.Instance.isAllowed);
        Assert.True(GameManager.Instance.secondChance);
        Assert.True(game.blackOverlay.activeSelf && game.continueBtn.activeSelf && game.restartBtn.activeSelf);
        Assert.True(Play.Find("wood2").GetComponent<AudioSource>().isPlaying);
        // The continue offer lasts past 248 steps and is gone by 253.
        Engine.Step(247);
        Assert.True(game.continueBtn.activeSelf);
        Engine.Step(5);
        Assert.False(game.continueBtn.activeSelf);
    }

    [Fact]
    public void AnObstacleHitAfterAContinueFailsTheLevelAtOnce()
    {
        GameScript game = Play.Begin();
        Play.Shoot(Play.Piece(game.SingleObstacles[0]));
        Play.Click(game.continueBtn);
        // 70 steps pass the 65 after which AdsTests finds isAllowed true again.
        Engine.Step(70);
        Play.Shoot(Play.Piece(game.SingleObstacles[0]));
        Assert.True(game.LevelFailText.activeSelf);
        Assert.False(game.continueBtn.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void AfterABlastABallEnteringAnObstacleRemovesIt()
    {
        GameScript game = Play.Begin();
        Play.Blast();
        Play.Shoot(Play.Piece(game.SingleObstacles[0]));
        Assert.Equal(0, game.SingleObstacles[0].transform.childCount);
        Assert.False(GameManager.Instance.secondChance);
        Assert.True(GameManager.Instance.isAllowed);
    }
}
