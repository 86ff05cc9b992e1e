/*
 * Runs one level of a bottle-shooting scene. It sets colors and obstacles from the saved level
 * number, raises and spins a rod, steps it down after each platform, and handles level end,
 * failure, continue and restart. Start records the level and attaches break particles to each
 * tagged bottle, and the first click seen by Update calls StartGame, which picks the level's look
 * and obstacles and schedules the rod's rise. Update then drives all per-frame motion from flags
 * such as showRodAnim and changingPlatformPosition, while the public MoveNextPlatform and
 * ChangeStages advance the rod or switch to the second stage. Shared state lives in the
 * GameManager singleton, which RestartGame resets before reloading the scene.
 */
using GameAnalyticsSDK;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Scene objects switched on and off to build the start, pass, fail and continue screens;
    /// FireBtn is also made clickable again in GameStarted, and BossPin and BossPin1 receive the
    /// two pin colors chosen for the level.
    /// </summary>
    public GameObject FireBtn, restartBtn, blackOverlay, guideText, LevelCountText, LevelNumberText, MainLevelText, BestScoreText, BestCountText, LevelPassText, LevelFailText, NextLevelBtn, PercentageText, MainScoreText, BossPin, BossPin1, continueBtn, cancelBtn;
    /// <summary>
    /// Parent of fired bullets; ContinueAction destroys every child tagged bullet here so none from
    /// before the failure remain when play resumes.
    /// </summary>
    public Transform Gun;
    public GameObject Launcher;
    public GameObject RateMenu;
    /// <summary>
    /// Root holding both stages; RotateStages turns it to a local y of 180 degrees to bring the
    /// second stage into play.
    /// </summary>
    public GameObject Stages;
    public Image bg;
    /// <summary>
    /// Countdown ring for the continue offer; Update drains its fill while GameManager.secondChance
    /// is set and hides the continue button once it reaches zero.
    /// </summary>
    public Image ChanceTime;
    /// <summary>
    /// Prefab instantiated once under each bottle in Start.
    /// </summary>
    public GameObject bottleBreakParticles;

    //Materials
    public Material PinMat, PinMat1, mainPlatformMat, PlatformMat, PoleMat, PinLineMat1, PinLineMat2;
    /// <summary>
    /// showRodAnim makes Update raise the rod, isGameStarted lets GameStarted run once per stage,
    /// isPlatformPositionChanged limits TrueAllowVariable to one call per descent, and
    /// changingPlatformPosition switches the descent on.
    /// </summary>
    private bool showRodAnim, isGameStarted, isPlatformPositionChanged, changingPlatformPosition;
    /// <summary>
    /// First holds the step size handed to ChangePlatformPosition, then is overwritten with the
    /// target local y the rod descends to; AfterRotatingStages sets it back to 4.21.
    /// </summary>
    private float positionFactor = 0f;
    /// <summary>
    /// One rod per stage, indexed by GameManager.stageCount everywhere in this class.
    /// </summary>
    public GameObject[] rod;
    /// <summary>
    /// Obstacle sets for stage one and stage two (the arrays ending in 1); one index picks from
    /// both, so each pair needs matching lengths, and each double obstacle needs at least two
    /// children for ActivateDoubleObstacle.
    /// </summary>
    public GameObject[] SingleObstacles, DoubleObstacles, SingleObstacles1, DoubleObstacles1;
    /// <summary>
    /// RotationSpeed is the obstacle spin in degrees per second, redrawn from RotSpeeds every
    /// ChangeDelay seconds; ChangeTime starts at 0 so the first moving frame draws a speed at once.
    /// </summary>
    private float RotationSpeed = 50f, ChangeTime = 0f, ChangeDelay = 15f;
    /// <summary>
    /// Palettes indexed in step: fixed levels read indices 0 to 9 from each array and endless
    /// levels draw the background index from 0 to 9, so each palette needs at least ten entries.
    /// </summary>
    public Color[] PinColors, PinLinesColors, backgroundColors, mainPlatformColors, platformColors, poleColors;
    /// <summary>
    /// Three negative and three positive values, so a redraw can reverse the spin direction as well
    /// as change its speed between 20 and 50 degrees per second.
    /// </summary>
    private float[] RotSpeeds = { -50f, -35f, -20f, 20f, 35f, 50f };
    /// <summary>
    /// Recolored to the first pin color in ChoosingDifficulty and to the PinMat1 color in
    /// ChangeStages, so the bottle break effect follows the current pin material.
    /// </summary>
    public Material[] particleMats;
    /// <summary>
    /// One is picked at random for the launcher on each StartGame.
    /// </summary>
    public Material[] LauncherMaterials;
    /// <summary>
    /// The active obstacle for each stage; do1/do2 and do1_1/do2_1 are the first two children of
    /// the stage-one and stage-two double obstacles, which Update spins in opposite directions.
    /// </summary>
    private GameObject singleObstacle, singleObstacle1, doubleObstacle, doubleObstacle1, do1, do1_1, do2, do2_1;
    /// <summary>
    /// randomObstacle indexes the obstacle arrays; myPinColor is the PinColors index given to
    /// PinMat1, reused in ChangeStages for the particle materials.
    /// </summary>
    private int randomObstacle, myPinColor;
    /// <summary>
    /// After ChoosingDifficulty exactly one is true for any level of 1 or more; Update and the
    /// stage methods branch on them to pick which obstacle objects to move.
    /// </summary>
    private bool isSingle, isDouble;
    /// <summary>
    /// Local distances the rod drops for a normal platform and for the last one; with the default
    /// 1.44 a rod at 4.21 drops to 2.77.
    /// </summary>
    public float normalBottleDifference = 1.44f, bossBottleDifference = 1.44f;
    private bool secondChance;
    /// <summary>
    /// Filled in Start; FindGameObjectsWithTag returns only active objects, so bottles inactive at
    /// that moment get no particles and are not recolored in ChangeStages.
    /// </summary>
    private GameObject[] allBottles;

    /// <summary>
    /// Runs before any frame: setting GameStarted lets the first click in Update start the level,
    /// and the analytics start event is sent once per scene load.
    /// </summary>
    void Start()
    {
        GameManager.Instance.GameStarted = true;

        GameAnalytics.Initialize();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");

        // Clears the countdown flag so the continue ring does not drain on load.
        GameManager.Instance.secondChance = false;
        //LevelCount
        if (!PlayerPrefs.HasKey("LevelCount"))
        {
            // A first run starts at level 1; the next check then loads the saved value whether it
            // already existed or was just written.
            PlayerPrefs.SetInt("LevelCount", 1);
        }
        if (PlayerPrefs.HasKey("LevelCount"))
        {
            GameManager.Instance.LevelCount = PlayerPrefs.GetInt("LevelCount");
        }

        //IsRated
        if (!PlayerPrefs.HasKey("IsRated"))
        {
            // Stays 0 until RateNow writes 1; GameEndAction offers the rate menu only while the
            // value is below 1.
            PlayerPrefs.SetInt("IsRated", 0);
        }
        LevelCountText.GetComponent<Text>().text = GameManager.Instance.LevelCount.ToString();
        LevelNumberText.GetComponent<Text>().text = GameManager.Instance.LevelCount.ToString();
        // Shows 0 when no high score has been saved.
        BestCountText.GetComponent<Text>().text = PlayerPrefs.GetInt("HighScore", 0).ToString();
        allBottles = GameObject.FindGameObjectsWithTag("bottle");
        foreach (var bottle in allBottles)
        {
            // Each particle object is parented to its bottle, set 0.25 units above the bottle's
            // origin and turned -90 degrees on x so its local forward axis points up the bottle.
            GameObject bottleParticles = Instantiate(bottleBreakParticles, bottle.transform);
            bottleParticles.transform.localPosition = new Vector3(0, 0.25f, 0);
            bottleParticles.transform.localRotation = Quaternion.Euler(-90f, 0, 0);
        }
    }

    /// <summary>
    /// Runs once on the first click: hides the start screen, sets the level's look and obstacles,
    /// picks a launcher material, and one second later sets showRodAnim so Update begins raising
    /// the rod.
    /// </summary>
    private void StartGame()
    {
        BestScoreText.SetActive(false);
        BestCountText.SetActive(false);
        MainLevelText.SetActive(false);
        LevelNumberText.SetActive(false);
        guideText.SetActive(false);
        blackOverlay.SetActive(false);
        ChoosingDifficulty();

        Launcher.GetComponent<MeshRenderer>().material = LauncherMaterials[Random.Range(0, LauncherMaterials.Length)];
        Invoke("StartRodAnim", 1f);
    }

    /// <summary>
    /// Maps LevelCount to an obstacle mode, obstacle index and palette. The tests split levels
    /// without overlap: 1–7, 11–16, 18 and 19 use one spinning obstacle; 8–10, 17 and 20 use a
    /// pair; above 20 the mode is drawn at random. In each fixed level the PinMat1 color index is
    /// the PinMat index plus 2, wrapping past 9, and myPinColor keeps it; level 19, for example,
    /// pairs 8 with 0.
    /// </summary>
    private void ChoosingDifficulty()
    {
        // A level of 0 or less also enters this branch, reaches the default case and keeps the
        // earlier randomObstacle, which is 0 on a fresh scene.
        if (GameManager.Instance.LevelCount <= 7 || GameManager.Instance.LevelCount == 18 || GameManager.Instance.LevelCount == 19)
        {
            isSingle = true;
            isDouble = false;
            switch (GameManager.Instance.LevelCount)
            {
                case 1:
                    randomObstacle = 0;
                    bg.color = backgroundColors[0];
                    mainPlatformMat.color = mainPlatformColors[0];
                    PlatformMat.color = platformColors[0];
                    PoleMat.color = poleColors[0];
                    PinMat.color = PinColors[0];
                    PinMat1.color = PinColors[2];
                    PinLineMat1.color = PinLinesColors[0];
                    PinLineMat2.color = PinLinesColors[2];
                    // sharedMaterials hands back the material asset itself, so this color reaches
                    // every renderer using it; the other fixed-level cases read materials, which
                    // gives this renderer its own copy before coloring it.
                    BossPin.GetComponent<MeshRenderer>().sharedMaterials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().sharedMaterials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    // Index of PinMat1's color, PinColors[2], kept for ChangeStages.
                    myPinColor = 2;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[0];
                    }
                    break;
                case 2:
                    randomObstacle = 3;
                    bg.color = backgroundColors[1];
                    mainPlatformMat.color = mainPlatformColors[1];
                    PlatformMat.color = platformColors[1];
                    PoleMat.color = poleColors[1];
                    PinMat.color = PinColors[1];
                    PinLineMat1.color = PinLinesColors[1];
                    PinMat1.color = PinColors[3];
                    PinLineMat2.color = PinLinesColors[3];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 3;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[1];
                    }
                    break;
                case 3:
                    randomObstacle = 9;
                    bg.color = backgroundColors[2];
                    mainPlatformMat.color = mainPlatformColors[2];
                    PlatformMat.color = platformColors[2];
                    PoleMat.color = poleColors[2];
                    PinMat.color = PinColors[2];
                    PinMat1.color = PinColors[4];
                    PinLineMat1.color = PinLinesColors[2];
                    PinLineMat2.color = PinLinesColors[4];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 4;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[2];
                    }
                    break;
                case 4:
                    randomObstacle = 1;
                    bg.color = backgroundColors[3];
                    mainPlatformMat.color = mainPlatformColors[3];
                    PlatformMat.color = platformColors[3];
                    PoleMat.color = poleColors[3];
                    PinMat.color = PinColors[3];
                    PinMat1.color = PinColors[5];
                    PinLineMat1.color = PinLinesColors[3];
                    PinLineMat2.color = PinLinesColors[5];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 5;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[3];
                    }
                    break;
                case 5:
                    randomObstacle = 4;
                    bg.color = backgroundColors[4];
                    mainPlatformMat.color = mainPlatformColors[4];
                    PlatformMat.color = platformColors[4];
                    PoleMat.color = poleColors[4];
                    PinMat.color = PinColors[4];
                    PinMat1.color = PinColors[6];
                    PinLineMat1.color = PinLinesColors[4];
                    PinLineMat2.color = PinLinesColors[6];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 6;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[4];
                    }
                    break;
                case 6:
                    randomObstacle = 10;
                    bg.color = backgroundColors[5];
                    mainPlatformMat.color = mainPlatformColors[5];
                    PlatformMat.color = platformColors[5];
                    PoleMat.color = poleColors[5];
                    PinMat.color = PinColors[5];
                    PinMat1.color = PinColors[7];
                    PinLineMat1.color = PinLinesColors[5];
                    PinLineMat2.color = PinLinesColors[7];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 7;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[5];
                    }
                    break;
                case 7:
                    randomObstacle = 12;
                    bg.color = backgroundColors[6];
                    mainPlatformMat.color = mainPlatformColors[6];
                    PlatformMat.color = platformColors[6];
                    PoleMat.color = poleColors[6];
                    PinMat.color = PinColors[6];
                    PinMat1.color = PinColors[8];
                    PinLineMat1.color = PinLinesColors[6];
                    PinLineMat2.color = PinLinesColors[8];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 8;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[6];
                    }
                    break;
                case 18:
                    randomObstacle = 13;
                    bg.color = backgroundColors[7];
                    mainPlatformMat.color = mainPlatformColors[7];
                    PlatformMat.color = platformColors[7];
                    PoleMat.color = poleColors[7];
                    PinMat.color = PinColors[7];
                    PinMat1.color = PinColors[9];
                    PinLineMat1.color = PinLinesColors[7];
                    PinLineMat2.color = PinLinesColors[9];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 9;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[7];
                    }
                    break;
                case 19:
                    randomObstacle = 14;
                    bg.color = backgroundColors[8];
                    mainPlatformMat.color = mainPlatformColors[8];
                    PlatformMat.color = platformColors[8];
                    PoleMat.color = poleColors[8];
                    PinMat.color = PinColors[8];
                    PinMat1.color = PinColors[0];
                    PinLineMat1.color = PinLinesColors[8];
                    PinLineMat2.color = PinLinesColors[0];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 0;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[8];
                    }
                    break;
                default:
                    break;
            }
            // Runs for every level that enters this branch, including the default case.
            ActivateSingleObstacle();
        }
        if (GameManager.Instance.LevelCount >= 11 && GameManager.Instance.LevelCount <= 16)
        {
            isSingle = true;
            isDouble = false;
            switch (GameManager.Instance.LevelCount)
            {
                case 11:
                    randomObstacle = 7;
                    bg.color = backgroundColors[9];
                    mainPlatformMat.color = mainPlatformColors[9];
                    PlatformMat.color = platformColors[9];
                    PoleMat.color = poleColors[9];
                    PinMat.color = PinColors[9];
                    PinMat1.color = PinColors[1];
                    PinLineMat1.color = PinLinesColors[9];
                    PinLineMat2.color = PinLinesColors[1];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 1;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[9];
                    }
                    break;
                case 12:
                    randomObstacle = 2;
                    bg.color = backgroundColors[0];
                    mainPlatformMat.color = mainPlatformColors[0];
                    PlatformMat.color = platformColors[0];
                    PoleMat.color = poleColors[0];
                    PinMat.color = PinColors[0];
                    PinMat1.color = PinColors[2];
                    PinLineMat1.color = PinLinesColors[0];
                    PinLineMat2.color = PinLinesColors[2];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 2;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[0];
                    }
                    break;
                case 13:
                    randomObstacle = 5;
                    bg.color = backgroundColors[1];
                    mainPlatformMat.color = mainPlatformColors[1];
                    PlatformMat.color = platformColors[1];
                    PoleMat.color = poleColors[1];
                    PinMat.color = PinColors[1];
                    PinMat1.color = PinColors[3];
                    PinLineMat1.color = PinLinesColors[1];
                    PinLineMat2.color = PinLinesColors[3];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 3;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[1];
                    }
                    break;
                case 14:
                    randomObstacle = 6;
                    bg.color = backgroundColors[2];
                    mainPlatformMat.color = mainPlatformColors[2];
                    PlatformMat.color = platformColors[2];
                    PoleMat.color = poleColors[2];
                    PinMat.color = PinColors[2];
                    PinMat1.color = PinColors[4];
                    PinLineMat1.color = PinLinesColors[2];
                    PinLineMat2.color = PinLinesColors[4];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 4;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[2];
                    }
                    break;
                case 15:
                    randomObstacle = 8;
                    bg.color = backgroundColors[3];
                    mainPlatformMat.color = mainPlatformColors[3];
                    PlatformMat.color = platformColors[3];
                    PoleMat.color = poleColors[3];
                    PinMat.color = PinColors[3];
                    PinMat1.color = PinColors[5];
                    PinLineMat1.color = PinLinesColors[3];
                    PinLineMat2.color = PinLinesColors[5];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 5;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[3];
                    }
                    break;
                case 16:
                    randomObstacle = 11;
                    bg.color = backgroundColors[4];
                    mainPlatformMat.color = mainPlatformColors[4];
                    PlatformMat.color = platformColors[4];
                    PoleMat.color = poleColors[4];
                    PinMat.color = PinColors[4];
                    PinMat1.color = PinColors[6];
                    PinLineMat1.color = PinLinesColors[4];
                    PinLineMat2.color = PinLinesColors[6];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 6;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[4];
                    }
                    break;
                default:
                    Debug.Log(GameManager.Instance.LevelCount);
                    break;
            }
            ActivateSingleObstacle();
        }
        // Levels 8 to 10 use a pair of counter-rotating obstacles.
        if (GameManager.Instance.LevelCount >= 8 && GameManager.Instance.LevelCount <= 10)
        {
            isSingle = false;
            isDouble = true;
            switch (GameManager.Instance.LevelCount)
            {
                case 8:
                    randomObstacle = 2;
                    bg.color = backgroundColors[5];
                    mainPlatformMat.color = mainPlatformColors[5];
                    PlatformMat.color = platformColors[5];
                    PoleMat.color = poleColors[5];
                    PinMat.color = PinColors[5];
                    PinMat1.color = PinColors[7];
                    PinLineMat1.color = PinLinesColors[5];
                    PinLineMat2.color = PinLinesColors[7];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 7;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[5];
                    }
                    break;
                case 9:
                    randomObstacle = 0;
                    bg.color = backgroundColors[6];
                    mainPlatformMat.color = mainPlatformColors[6];
                    PlatformMat.color = platformColors[6];
                    PoleMat.color = poleColors[6];
                    PinMat.color = PinColors[6];
                    PinMat1.color = PinColors[8];
                    PinLineMat1.color = PinLinesColors[6];
                    PinLineMat2.color = PinLinesColors[8];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 8;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[6];
                    }
                    break;
                case 10:
                    randomObstacle = 1;
                    bg.color = backgroundColors[7];
                    mainPlatformMat.color = mainPlatformColors[7];
                    PlatformMat.color = platformColors[7];
                    PoleMat.color = poleColors[7];
                    PinMat.color = PinColors[7];
                    PinMat1.color = PinColors[9];
                    PinLineMat1.color = PinLinesColors[7];
                    PinLineMat2.color = PinLinesColors[9];
                    BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                    SetPinLineMaterial(BossPin, PinLineMat1);
                    BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                    SetPinLineMaterial(BossPin1, PinLineMat2);
                    myPinColor = 9;
                    foreach (var item in particleMats)
                    {
                        item.color = PinColors[7];
                    }
                    break;
                default:
                    Debug.Log(GameManager.Instance.LevelCount);
                    break;
            }
            ActivateDoubleObstacle();
        }
        // Levels 17 and 20 also use pairs, with palettes at indices 8 and 9.
        if (GameManager.Instance.LevelCount == 17 || GameManager.Instance.LevelCount == 20)
        {
            isSingle = false;
            isDouble = true;
            if (GameManager.Instance.LevelCount == 17)
            {
                randomObstacle = 4;
                bg.color = backgroundColors[8];
                mainPlatformMat.color = mainPlatformColors[8];
                PlatformMat.color = platformColors[8];
                PoleMat.color = poleColors[8];
                PinMat.color = PinColors[8];
                PinMat1.color = PinColors[0];
                PinLineMat1.color = PinLinesColors[8];
                PinLineMat2.color = PinLinesColors[0];
                myPinColor = 0;
                BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                SetPinLineMaterial(BossPin, PinLineMat1);
                BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                SetPinLineMaterial(BossPin1, PinLineMat2);
                foreach (var item in particleMats)
                {
                    item.color = PinColors[8];
                }
            }

            else
            if (GameManager.Instance.LevelCount == 20)
            {
                randomObstacle = 3;
                bg.color = backgroundColors[9];
                mainPlatformMat.color = mainPlatformColors[9];
                PlatformMat.color = platformColors[9];
                PoleMat.color = poleColors[9];
                PinMat.color = PinColors[9];
                PinMat1.color = PinColors[1];
                PinLineMat1.color = PinLinesColors[9];
                PinLineMat2.color = PinLinesColors[1];
                myPinColor = 1;
                BossPin.GetComponent<MeshRenderer>().materials[0].color = PinMat.color;
                SetPinLineMaterial(BossPin, PinLineMat1);
                BossPin1.GetComponent<MeshRenderer>().materials[0].color = PinMat1.color;
                SetPinLineMaterial(BossPin1, PinLineMat2);
                foreach (var item in particleMats)
                {
                    item.color = PinColors[9];
                }
            }
            ActivateDoubleObstacle();
        }
        // Endless levels: the difficulty is 0 or 1, the background index 0 to 9 and the pin index
        // any entry of PinColors, each drawn with the integer Random.Range, whose upper bound is
        // excluded.
        if (GameManager.Instance.LevelCount > 20)
        {
            int randomDifficulty = 0, randomColor = 0, randomPinColor = 0;
            // On a restart the saved picks are reused, so retrying keeps the same mode and colors;
            // randomObstacle is not saved and is drawn again below.
            if (!GameManager.Instance.isRestarting)
            {
                randomDifficulty = Random.Range(0, 2);
                randomColor = Random.Range(0, 10);
                randomPinColor = Random.Range(0, PinColors.Length);

                // Saved on every fresh draw so a later restart can copy them back.
                GameManager.Instance.prevDifficulty = randomDifficulty;
                GameManager.Instance.prevColor = randomColor;
                GameManager.Instance.prevPinColor = randomPinColor;
            }
            else
            {
                randomDifficulty = GameManager.Instance.prevDifficulty;
                randomColor = GameManager.Instance.prevColor;
                randomPinColor = GameManager.Instance.prevPinColor;
            }
            bg.color = backgroundColors[randomColor];
            mainPlatformMat.color = mainPlatformColors[randomColor];
            PlatformMat.color = platformColors[randomColor];
            PoleMat.color = poleColors[randomColor];

            Debug.Log("randomPinColor: " + randomPinColor);

            // picking pin colors
            PinMat.color = PinColors[randomPinColor];
            PinLineMat1.color = PinLinesColors[randomPinColor];

            // Maps the first pin index to one two steps on, wrapping 8 to 0 and 9 to 1; for
            // example randomPinColor 3 gives PinMat1 the color PinColors[5] and sets myPinColor to
            // 5.
            if (randomPinColor == 0)
            {
                PinMat1.color = PinColors[2];
                PinLineMat2.color = PinLinesColors[2];
                myPinColor = 2;
            }
            else if (randomPinColor == 1)
            {
                PinMat1.color = PinColors[3];
                PinLineMat2.color = PinLinesColors[3];
                myPinColor = 3;
            }
            else if (randomPinColor == 2)
            {
                PinMat1.color = PinColors[4];
                PinLineMat2.color = PinLinesColors[4];
                myPinColor = 4;
            }
            else if (randomPinColor == 3)
            {
                PinMat1.color = PinColors[5];
                PinLineMat2.color = PinLinesColors[5];
                myPinColor = 5;
            }
            else if (randomPinColor == 4)
            {
                PinMat1.color = PinColors[6];
                PinLineMat2.color = PinLinesColors[6];
                myPinColor = 6;
            }
            else if (randomPinColor == 5)
            {
                PinMat1.color = PinColors[7];
                PinLineMat2.color = PinLinesColors[7];
                myPinColor = 7;
            }
            else if (randomPinColor == 6)
            {
                PinMat1.color = PinColors[8];
                PinLineMat2.color = PinLinesColors[8];
                myPinColor = 8;
            }
            else if (randomPinColor == 7)
            {
                PinMat1.color = PinColors[9];
                PinLineMat2.color = PinLinesColors[9];
                myPinColor = 9;
            }
            else if (randomPinColor == 8)
            {
                PinMat1.color = PinColors[0];
                PinLineMat2.color = PinLinesColors[0];
                myPinColor = 0;
            }
            else if (randomPinColor == 9)
            {
                PinMat1.color = PinColors[1];
                PinLineMat2.color = PinLinesColors[1];
                myPinColor = 1;
            }

            // As in level 1, sharedMaterials colors the shared asset rather than a per-renderer
            // copy.
            BossPin.GetComponent<MeshRenderer>().sharedMaterials[0].color = PinMat.color;
            SetPinLineMaterial(BossPin, PinLineMat1);
            BossPin1.GetComponent<MeshRenderer>().sharedMaterials[0].color = PinMat1.color;
            SetPinLineMaterial(BossPin1, PinLineMat2);
            foreach (var item in particleMats)
            {
                item.color = PinColors[randomPinColor];
            }
            // The obstacle index is drawn after the mode so it stays inside the length of the
            // matching array.
            if (randomDifficulty == 0)
            {
                isSingle = true;
                isDouble = false;
                randomObstacle = Random.Range(0, SingleObstacles.Length);
                ActivateSingleObstacle();
            }
            else if (randomDifficulty == 1)
            {
                isSingle = false;
                isDouble = true;
                randomObstacle = Random.Range(0, DoubleObstacles.Length);
                ActivateDoubleObstacle();
            }
        }
    }

    /// <summary>
    /// The renderer hands out a copy of its material array, so the line material takes effect only
    /// once the changed array is assigned back.
    /// </summary>
    private void SetPinLineMaterial(GameObject pin, Material lineMat)
    {
        // The renderer needs at least two material slots: slot 0 takes the pin color in
        // ChoosingDifficulty and slot 1 is replaced here.
        Material[] mats = pin.GetComponent<MeshRenderer>().sharedMaterials;
        mats[1] = lineMat;
        pin.GetComponent<MeshRenderer>().sharedMaterials = mats;
    }

    /// <summary>
    /// Turns on the chosen double obstacle for both stages and caches their first two children for
    /// Update. Only the stage-one parent is lowered here; the stage-two parent is lowered by
    /// AfterRotatingStages or RodAnimation2.
    /// </summary>
    private void ActivateDoubleObstacle()
    {
        doubleObstacle = DoubleObstacles[randomObstacle];
        doubleObstacle.SetActive(true);
        doubleObstacle1 = DoubleObstacles1[randomObstacle];
        doubleObstacle1.SetActive(true);
        do1 = doubleObstacle.transform.GetChild(0).gameObject;
        do2 = doubleObstacle.transform.GetChild(1).gameObject;
        do1_1 = doubleObstacle1.transform.GetChild(0).gameObject;
        do2_1 = doubleObstacle1.transform.GetChild(1).gameObject;
        ObstacleAnim(doubleObstacle.transform.parent.gameObject);
    }
    /// <summary>
    /// Turns on the chosen single obstacle for both stages and lowers only the stage-one parent
    /// into place.
    /// </summary>
    private void ActivateSingleObstacle()
    {
        singleObstacle = SingleObstacles[randomObstacle];
        singleObstacle.SetActive(true);
        singleObstacle1 = SingleObstacles1[randomObstacle];
        singleObstacle1.SetActive(true);
        ObstacleAnim(singleObstacle.transform.parent.gameObject);
    }

    /// <summary>
    /// Moves the group to world y 0 at 1.5 units per second; iTween's speed option derives the
    /// duration from the distance, so a group 3 units away arrives after 2 seconds.
    /// </summary>
    private void ObstacleAnim(GameObject obsParent)
    {
        iTween.MoveTo(obsParent, iTween.Hash("y", 0f, "speed", 1.5f, "easetype", "linear"));
    }
    /// <summary>
    /// Update raises the rod each frame while this flag is set and clears it once the rod reaches y
    /// 4.21.
    /// </summary>
    void StartRodAnim()
    {
        showRodAnim = true;
    }
    /// <summary>
    /// Public entry that starts the step down to the next platform.
    /// </summary>
    public void MoveNextPlatform()
    {
        StartCoroutine(MovingToNextPlatform());
    }

    /// <summary>
    /// After a 0.5 second pause, advances currentPlatform. With maxPlatform 6 as RestartGame sets
    /// it, platforms 1 to 5 drop the rod by normalBottleDifference, while platform 6 first lowers
    /// the current stage's obstacle group to y -3 and then drops by bossBottleDifference. Counts
    /// above maxPlatform match neither test and change nothing.
    /// </summary>
    IEnumerator MovingToNextPlatform()
    {
        yield return new WaitForSeconds(0.5f);
        // Cleared so the coming descent can schedule TrueAllowVariable again.
        isPlatformPositionChanged = false;
        GameManager.Instance.currentPlatform++;
        if (GameManager.Instance.currentPlatform <= GameManager.Instance.maxPlatform - 1)
        {
            positionFactor = normalBottleDifference;
            ChangePlatformPosition(positionFactor);
        }
        if (GameManager.Instance.currentPlatform == GameManager.Instance.maxPlatform)
        {
            if (isSingle)
            {
                if (GameManager.Instance.stageCount == 0)
                {
                    // GameObject.Find matches the exact name and finds only active objects, so the
                    // obstacle group objects must carry these names.
                    iTween.MoveTo(GameObject.Find("SingleObstacles"), iTween.Hash("y", -3f, "speed", 1.5f, "easetype", "linear"));
                }
                else
                if (GameManager.Instance.stageCount == 1)
                {
                    iTween.MoveTo(GameObject.Find("SingleObstacles1"), iTween.Hash("y", -3f, "speed", 1.5f, "easetype", "linear"));
                }
            }
            if (isDouble)
            {
                if (GameManager.Instance.stageCount == 0)
                {
                    iTween.MoveTo(GameObject.Find("DoubleObstacles"), iTween.Hash("y", -3f, "speed", 1.5f, "easetype", "linear"));
                }
                else
                if (GameManager.Instance.stageCount == 1)
                {
                    iTween.MoveTo(GameObject.Find("DoubleObstacles1"), iTween.Hash("y", -3f, "speed", 1.5f, "easetype", "linear"));
                }
            }
            positionFactor = bossBottleDifference;
            ChangePlatformPosition(positionFactor);
        }
    }
    /// <summary>
    /// Turns a step size into an absolute target: from a local y of 4.21 and a factor of 1.44 the
    /// target is 2.77. Update lowers the rod while it is above the target and then snaps it there.
    /// </summary>
    private void ChangePlatformPosition(float factor)
    {
        positionFactor = rod[GameManager.Instance.stageCount].transform.localPosition.y - factor;
        changingPlatformPosition = true;
    }

    /// <summary>
    /// Clears the flag at once so Update does not start this coroutine again on later frames; the
    /// collider change follows one second later.
    /// </summary>
    private void TurnTriggerOff()
    {
        GameManager.Instance.obstaclesTriggered = false;
        StartCoroutine(TurnTriggerOffAction());
    }

    /// <summary>
    /// After one second each Obstacle-tagged object's collider becomes solid again, which needs a
    /// Collider on every such object. Shooting is allowed again except when bottleCount is 128 or
    /// 256, where isAllowed is left as it was.
    /// </summary>
    IEnumerator TurnTriggerOffAction()
    {
        yield return new WaitForSeconds(1f);
        var obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        foreach (var danger in obstacles)
        {
            danger.GetComponent<Collider>().isTrigger = false;
        }
        if (GameManager.Instance.bottleCount != 128 && GameManager.Instance.bottleCount != 256)
        {
            GameManager.Instance.isAllowed = true;
        }
    }

    /// <summary>
    /// Runs when the rod first reaches its height: clearing GameManager.GameStarted stops later
    /// clicks from calling StartGame, isGameStarted keeps this from running twice in a stage, and
    /// the rod is snapped to local y 4.21. The fire button is re-enabled only when it is active and
    /// both its raycast target and interactable flag are off.
    /// </summary>
    private void GameStarted()
    {
        GameManager.Instance.GameStarted = false;
        isGameStarted = true;
        GameManager.Instance.isAllowed = true;
        rod[GameManager.Instance.stageCount].transform.localPosition = new Vector3(0, 4.21f, 0);
        if (FireBtn.activeInHierarchy && !FireBtn.GetComponent<Image>().raycastTarget && !FireBtn.GetComponent<Button>().interactable)
        {
            FireBtn.GetComponent<Image>().raycastTarget = true;
            FireBtn.GetComponent<Button>().interactable = true;
        }
     }

    /// <summary>
    /// flag false always shows an interstitial; flag true counts a failure and shows an ad on every
    /// second failure, alternating by adcount. For example the 2nd failure makes adcount 1, which
    /// is odd, so ShowUnityAd runs; the 4th makes it 2 and shows the interstitial. The flag is
    /// stored as isRestarting so ChoosingDifficulty reuses the endless-level picks.
    /// </summary>
    public void RestartGame(bool flag)
    {
        GameManager.Instance.GameStarted = false;
        if (!flag)
        {
            ShowAds.Instance.ShowAdmobInterstitial();
            ShowAds.Instance.InitializeAdmobInterstitial();
        }
        else
        {
            GameManager.Instance.levelFailedCount++;
            if ((GameManager.Instance.levelFailedCount % 2) == 0)
            {
                Debug.Log("Level Failed");
                GameManager.Instance.levelCompCount = 0;
                GameManager.Instance.adcount++;
                if (GameManager.Instance.adcount % 2 == 0)
                {
                    ShowAds.Instance.ShowAdmobInterstitial();
                    ShowAds.Instance.InitializeAdmobInterstitial();
                }
                else
                {
                    ShowAds.Instance.ShowUnityAd();
                }

            }
        }
        GameManager.Instance.isRestarting = flag;
        // timeScale is global and survives a scene load, so a restart from the paused fail screen
        // would stay frozen without resetting it.
        Time.timeScale = 1;
        GameManager.Instance.score = 0;
        GameManager.Instance.bottleCount = 0;
        GameManager.Instance.currentPlatform = 0;
        GameManager.Instance.bossBottleHitCount = 0;
        // Six platforms per stage; MovingToNextPlatform treats the sixth as the last.
        GameManager.Instance.maxPlatform = 6;
        GameManager.Instance.stageCount = 0;
        GameManager.Instance.isAllowed = false;
        GameManager.Instance.LevelFinished = false;
        GameManager.Instance.MeterFilled = false;
        GameManager.Instance.BlastFired = false;
        GameManager.Instance.alreadyRun = false;
        GameManager.Instance.previousObstacle = 0;
        GameManager.Instance.obstaclesTriggered = false;
        GameManager.Instance.fromBlast = false;
        GameManager.Instance.textCount = 0;
        GameManager.Instance.endOnce = false;
        GameManager.Instance.MoveStatus = false;
        GameManager.Instance.touchingBottles = false;
        GameManager.Instance.continuedAlready = false;
        // Reloads the running scene by its build index, so Start runs again on the new scene's
        // objects.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Called from Update once the level is finished; setting endOnce stops later frames from
    /// calling it again. It sends the completion event with the score and stops the particle system
    /// on the object named underFire_p.
    /// </summary>
    private void GameEnd()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game", GameManager.Instance.score);
        GameManager.Instance.endOnce = true;
        GameObject.Find("underFire_p").GetComponent<ParticleSystem>().Stop();
        StartCoroutine(GameEndAction());
    }
    /// <summary>
    /// After three scaled seconds, counts one more finished level and shows the pass screen. The
    /// rate menu appears when that count is a multiple of 3 and no rating has been recorded, so the
    /// 3rd, 6th and 9th finishes offer it.
    /// </summary>
    IEnumerator GameEndAction()
    {
        yield return new WaitForSeconds(3f);
        PlayerPrefs.SetInt("ratecount", PlayerPrefs.GetInt("ratecount") + 1);
        if (PlayerPrefs.GetInt("ratecount") % 3 == 0 && PlayerPrefs.GetInt("IsRated") < 1)
        {
            ShowRateMenu();
        }
        BestScoreText.SetActive(true);
        BestCountText.SetActive(true);
        NextLevelBtn.SetActive(true);
        LevelPassText.SetActive(true);
        blackOverlay.SetActive(true);
        BestCountText.GetComponent<Text>().text = PlayerPrefs.GetInt("HighScore").ToString();
    }
    private void resetTransparentBottle()
    {
        // Hides the object named transparentPin by scaling it to zero.
        GameObject.Find("transparentPin").transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Picks one of the six speeds with equal chance; the integer Random.Range excludes its upper
    /// bound, so the index is always valid.
    /// </summary>
    public void SetRandomRotations()
    {
        int rand = Random.Range(0, RotSpeeds.Length);
        RotationSpeed = RotSpeeds[rand];
    }

    /// <summary>
    /// Invoked 0.5 seconds after a descent starts; leaves isAllowed as it is when fromBlast is set
    /// or shooting is already allowed.
    /// </summary>
    private void TrueAllowVariable()
    {
        if (!GameManager.Instance.fromBlast && !GameManager.Instance.isAllowed)
        {
            GameManager.Instance.isAllowed = true;
        }
    }

    /// <summary>
    /// Starts a continue by rewarded video: the restart button is locked for two seconds, the
    /// countdown stops, and the video is requested from the object tagged Ads. Play resumes only
    /// later, when GameManager.reward turns true and Update calls ContinueAction.
    /// </summary>
    public void ContinueFunction()
    {
        Invoke("EnableRestartButtonAfterContinue", 2f);
        restartBtn.GetComponent<Button>().interactable = false;
        GameManager.Instance.secondChance = false;

        GameObject.FindGameObjectWithTag("Ads").GetComponent<GoogleMobileAdsDemoScript>().ShowRewardBasedVideo();
        Debug.Log("Show Rewarded Video");

        continueBtn.SetActive(false);
        LevelFailText.SetActive(true);
        PercentageText.SetActive(true);
        // The ratio is taken against a fixed 256 bottles, so the text tracks only the count
        // reached; for example 64 bottles gives 25%, and the float divisor keeps the division from
        // truncating to 0 before scaling.
        int percent = (int)((GameManager.Instance.bottleCount / 256f) * 100f);
        PercentageText.GetComponent<Text>().text = "" + percent + "%";
    }

    /// <summary>
    /// Clears the fail screen, resumes time and hides the cancel button; bullets still under Gun
    /// are destroyed so none from before the failure stay in the scene.
    /// </summary>
    public void ContinueAction()
    {
        blackOverlay.SetActive(false);
        restartBtn.SetActive(false);
        LevelFailText.SetActive(false);
        PercentageText.SetActive(false);
        Time.timeScale = 1;
        cancelBtn.SetActive(false);
        foreach (Transform child in Gun)
        {
            if (child.tag == "bullet")
            {
                Destroy(child.gameObject);
            }
        }
    }

    private void EnableRestartButtonAfterContinue()
    {
        // Ends the two-second lock set by ContinueFunction.
        restartBtn.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Declines the continue: uses the same every-second-failure ad rule as RestartGame, then shows
    /// the fail screen, stops the gun's vibrator animation, empties the meter and freezes time.
    /// LevelCount is saved unchanged, so the next load replays this level.
    /// </summary>
    public void CancelFunction()
    {
        GameManager.Instance.continuedAlready = false;
        GameManager.Instance.secondChance = false;
        GameManager.Instance.levelFailedCount++;
        if ((GameManager.Instance.levelFailedCount % 2) == 0)
        {
            Debug.Log("Level Failed");
            GameManager.Instance.levelCompCount = 0;
            GameManager.Instance.adcount++;
            if (GameManager.Instance.adcount % 2 == 0)
            {
                ShowAds.Instance.ShowAdmobInterstitial();
                ShowAds.Instance.InitializeAdmobInterstitial();
            }
            else
            {
                ShowAds.Instance.ShowUnityAd();
            }
        }


        if (FireBtn.activeInHierarchy)
        {
            FireBtn.SetActive(false);
        }
        GameObject.Find("gun").GetComponent<Animator>().SetBool("vibrator", false);
        GameObject.Find("meter").GetComponent<Image>().fillAmount = 0;
        blackOverlay.SetActive(true);
        restartBtn.SetActive(true);
        LevelFailText.SetActive(true);
        PercentageText.SetActive(true);
        // Same fixed 256 ratio as ContinueFunction; the int cast truncates, so 200 bottles give
        // 78.125 and show 78%.
        int percent = (int)((GameManager.Instance.bottleCount / 256f) * 100f);
        PercentageText.GetComponent<Text>().text = "" + percent + "%";
        // A timeScale of 0 also halts scaled timers such as Invoke and WaitForSeconds until
        // RestartGame sets it back to 1.
        Time.timeScale = 0;
        PlayerPrefs.SetInt("LevelCount", GameManager.Instance.LevelCount);

        GameManager.Instance.isAllowed = false;
        GameManager.Instance.MoveStatus = false;
        continueBtn.SetActive(false);
        cancelBtn.SetActive(false);
    }

    private void EnableShooting()
    {
        // Invoked one second after a rewarded continue resumes play.
        GameManager.Instance.isAllowed = true;
    }

    /// <summary>
    /// Polls shared flags each frame, covering the continue countdown, the reward result and the
    /// first click. While MoveStatus is set it moves the rod and obstacles, or, once LevelFinished
    /// is set, clears bullets and ends the level.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.secondChance)
        {
            // The drain scales with the fixed timestep but runs once per rendered frame; at a 0.02
            // second timestep each frame takes 0.004, so a full ring empties after 250 frames.
            ChanceTime.fillAmount -= Time.fixedDeltaTime / 5;
        }
        // Image clamps fillAmount to the range 0 to 1, so the drain lands exactly on 0; the ring
        // is refilled to 1 for the next offer.
        if (ChanceTime.fillAmount == 0)
        {
            continueBtn.SetActive(false);
            ChanceTime.fillAmount = 1;
        }
        if (GameManager.Instance.rewardedFailed)
        {
            GameManager.Instance.rewardedFailed = false;
        }
        // When GameManager.reward is set, play resumes, continuedAlready records that a continue
        // was used, shooting returns after one second, and the flag is cleared so this runs once
        // per reward.
        if (GameManager.Instance.reward)
        {
            GameManager.Instance.continuedAlready = true;
            Time.timeScale = 1;
            ContinueAction();
            Invoke("EnableShooting", 1f);
            GameManager.Instance.reward = false;
        }

        // Only the first click after Start starts the level, while GameStarted is true and
        // MoveStatus false; setting MoveStatus here gates all motion below.
        if (Input.GetMouseButtonDown(0) && !GameManager.Instance.MoveStatus && GameManager.Instance.GameStarted)
        {
            GameManager.Instance.MoveStatus = true;
            StartGame();
        }

        if (GameManager.Instance.MoveStatus)
        {
            if (!GameManager.Instance.LevelFinished)
            {
                // Once the rod reaches world y 4.21 it stops rising and only spins at 140 degrees
                // per second; the first such frame of a stage calls GameStarted.
                if (rod[GameManager.Instance.stageCount].transform.position.y >= 4.21f)
                {
                    if (!isGameStarted)
                    {
                        GameStarted();
                    }
                    showRodAnim = false;
                    rod[GameManager.Instance.stageCount].transform.Rotate(new Vector3(0, 140 * Time.deltaTime, 0));
                }
                if (showRodAnim)
                {
                    // Rises 2.5 units per second while spinning, so a rod 2.5 units below the top
                    // needs one second.
                    rod[GameManager.Instance.stageCount].transform.Translate(new Vector3(0, 2.5f, 0) * Time.deltaTime);
                    rod[GameManager.Instance.stageCount].transform.Rotate(new Vector3(0, 140 * Time.deltaTime, 0));
                }
                // Only the current stage's obstacle spins, at the current RotationSpeed.
                if (isSingle && !isDouble)
                {
                    if (GameManager.Instance.stageCount == 0)
                    {
                        singleObstacle.transform.Rotate(new Vector3(0, RotationSpeed * Time.deltaTime, 0));
                    }
                    else
                    if (GameManager.Instance.stageCount == 1)
                    {
                        singleObstacle1.transform.Rotate(new Vector3(0, RotationSpeed * Time.deltaTime, 0));
                    }
                }
                if (!isSingle && isDouble)
                {
                    if (GameManager.Instance.stageCount == 0)
                    {
                        // The two halves turn at the same speed in opposite directions.
                        do1.transform.Rotate(new Vector3(0, RotationSpeed * Time.deltaTime, 0));
                        do2.transform.Rotate(new Vector3(0, -RotationSpeed * Time.deltaTime, 0));
                    }
                    else
                    if (GameManager.Instance.stageCount == 1)
                    {
                        do1_1.transform.Rotate(new Vector3(0, RotationSpeed * Time.deltaTime, 0));
                        do2_1.transform.Rotate(new Vector3(0, -RotationSpeed * Time.deltaTime, 0));
                    }
                }
                // During a descent the rod drops 10 units per second until its local y is at or
                // below the target, then snaps to it; the snap repeats each frame while the flag
                // stays set, holding the rod in place. TurnTriggerOff runs only once because it
                // clears obstaclesTriggered.
                if (changingPlatformPosition)
                {
                    if (rod[GameManager.Instance.stageCount].transform.localPosition.y > positionFactor)
                    {
                        rod[GameManager.Instance.stageCount].transform.Translate(0, -10f * Time.deltaTime, 0);
                        if (!isPlatformPositionChanged)
                        {
                            isPlatformPositionChanged = true;
                            Invoke("TrueAllowVariable", 0.5f);
                        }
                    }
                    else
                    {
                        rod[GameManager.Instance.stageCount].transform.localPosition = new Vector3(0, positionFactor, 0);
                        GameManager.Instance.alreadyRun = false;
                        
                        if (GameManager.Instance.obstaclesTriggered)
                        {
                            TurnTriggerOff();
                        }
                    }
                    rod[GameManager.Instance.stageCount].transform.Rotate(new Vector3(0, 160 * Time.deltaTime, 0));
                }

                // Redraws the spin speed every 15 seconds of level time.
                if (Time.time >= ChangeTime)
                {
                    ChangeTime = Time.time + ChangeDelay;
                    SetRandomRotations();
                }
            }
            else
            {
                // Level finished: hides the fire button, destroys bullets under the object named
                // gun on each frame and calls GameEnd once.
                if (FireBtn.activeInHierarchy)
                {
                    FireBtn.SetActive(false);
                }
                foreach (Transform child in GameObject.Find("gun").transform)
                {
                    if (child.tag == "bullet")
                    {
                        Destroy(child.gameObject);
                    }
                }
                if (!GameManager.Instance.endOnce)
                {
                    GameEnd();
                }
            }
        }
    }

    public void ShowRateMenu()
    {
        // Shown from GameEndAction when the rate condition holds.
        RateMenu.SetActive(true);
    }

    /// <summary>
    /// Records the rating so GameEndAction no longer offers the menu, then opens the store page
    /// built from this application's identifier.
    /// </summary>
    public void RateNow()
    {
        PlayerPrefs.SetInt("IsRated", 1);
        RateMenu.SetActive(false);
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void RateLater()
    {
        RateMenu.SetActive(false);
    }

    /// <summary>
    /// Starts the switch to stage two: bullets are cleared now and again after 0.1 seconds, each
    /// bottle whose renderer is still on takes PinMat1, and the break particles take the color at
    /// myPinColor. The stage rotation begins four seconds later.
    /// </summary>
    public void ChangeStages()
    {
        foreach (Transform child in GameObject.Find("gun").transform)
        {
            if (child.tag == "bullet")
            {
                Destroy(child.gameObject);
            }
        }
        foreach (var bottle in allBottles)
        {
            // Bottles with a disabled renderer keep their current material.
            if (bottle.GetComponent<MeshRenderer>().enabled)
                bottle.GetComponent<MeshRenderer>().material = PinMat1;
        }
        foreach (var item in particleMats)
        {
            item.color = PinColors[myPinColor];
        }
        Invoke("RotateStages", 4f);

        Invoke("DestroyingBulletsLeftFormStage1", 0.1f);
    }

    /// <summary>
    /// Turns Stages to a local y of 180 degrees over two seconds; AfterRotatingStages is scheduled
    /// at 2.1 seconds so it runs after the turn ends.
    /// </summary>
    private void RotateStages()
    {
        iTween.RotateTo(Stages, iTween.Hash("y", 180f, "islocal", true, "time", 2f, "easetype", "linear"));
        Invoke("AfterRotatingStages", 2.1f);
    }

    /// <summary>
    /// Prepares stage two: the platform counters are zeroed, the descent is switched off and
    /// isGameStarted cleared so Update calls GameStarted again when this stage's rod reaches its
    /// height. positionFactor returns to 4.21, the same y the rod is raised to, the rod rise
    /// restarts, and the stage-two obstacle group is lowered into place.
    /// </summary>
    private void AfterRotatingStages()
    {
        GameManager.Instance.currentPlatform = 0;
        GameManager.Instance.bossBottleHitCount = 0;
        positionFactor = 4.21f;
        changingPlatformPosition = false;
        isGameStarted = false;
        StartRodAnim();
        if (isSingle)
        {
            ObstacleAnim(singleObstacle1.transform.parent.gameObject);
        }
        else if (isDouble)
        {
            ObstacleAnim(doubleObstacle1.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Second pass over bullets under the object named gun, run 0.1 seconds after ChangeStages.
    /// </summary>
    void DestroyingBulletsLeftFormStage1()
    {
        foreach (Transform child in GameObject.Find("gun").transform)
        {
            if (child.tag == "bullet")
            {
                Destroy(child.gameObject);
            }
        }
    }
    /// <summary>
    /// Raises rod[1] to local y 4.21 over one second while rotating it toward a local y of 1080
    /// degrees, then after 0.5 seconds lowers the stage-two obstacle group for the current mode.
    /// </summary>
    private IEnumerator RodAnimation2()
    {
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(rod[1], iTween.Hash("y", 4.21f, "islocal", true, "time", 1f, "easetype", "linear"));
        iTween.RotateTo(rod[1], iTween.Hash("y", 1080f, "islocal", true, "time", 1f, "easetype", "linear"));
        yield return new WaitForSeconds(0.5f);

        if (isSingle)
        {
            ObstacleAnim(singleObstacle1.transform.parent.gameObject);
        }
        else if (isDouble)
        {
            ObstacleAnim(doubleObstacle1.transform.parent.gameObject);
        }
    }
}
