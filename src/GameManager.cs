/*
 * Holds the game's shared counters and flags in one lazily created object. The first read of
 * Instance builds it, and the private constructor stops any other copy, so BulletScript and the ad
 * handlers read and write the same state. As a plain class rather than a component, it isn't tied
 * to any scene.
 */
using UnityEngine;

public class GameManager
{
    public int maxPlatform = 6;
    /// <summary>
    /// Starts at 1 and serves both as the per-bottle score multiplier and as the level number saved
    /// to PlayerPrefs.
    /// </summary>
    public int LevelCount = 1;
    public int score;
    public int bottleCount;
    public int currentPlatform;
    public int bossBottleHitCount;
    public bool isAllowed;
    public bool LevelFinished;
    public bool MeterFilled;
    public bool BlastFired;
    

    public bool alreadyRun;
    public int previousObstacle;
    public bool obstaclesTriggered;
    public bool fromBlast;
    public int textCount;
    public bool endOnce;
    public bool touchingBottles;
    public bool continuedAlready;
    public int rateCount;
    public bool isRestarting;
    public int prevDifficulty;
    public int prevColor;
    public int prevPinColor;
    public int stageCount;
    public bool MoveStatus;
    public bool GameStarted;
    public bool secondChance;

    public bool reward;
    public bool rewardedFailed;

    public int levelCompCount;
    public int levelFailedCount;

    public int adcount;



    

    static GameManager instance = null;

    private GameManager()
    {
         
    }
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }


}
