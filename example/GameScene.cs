/*
 * Builds the game's scene in code each time a scene finishes loading. It makes inactive templates
 * for the gun's shots, the object holding GameScript with its materials and color tables, two rods
 * of platforms and bottles, four obstacle pools, the gun, the sound and particle objects, and a UI
 * canvas. Load adds Build to sceneLoaded once, requests scene 0 and steps one frame, and the end
 * of that frame clears the old objects and fires the event. Build writes references straight into
 * the fields of GameScript and GunScript and hooks the buttons to their methods. Everything is
 * therefore in place before those scripts start. The small helpers build on each other: UI adds a
 * RectTransform and visibility to Make, and Button adds an Image, a Button and a click listener to
 * UI.
 */
using System;
using EZCameraShake;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part of loading the game's scene: makes every object the scripts look up, with the
/// names, tags, components and wiring the scene gives them, and makes them again on each load.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Set once the handler is added; without it each Load would add another handler, Build would
    /// run once per handler, and every object would be duplicated.
    /// </summary>
    static bool hooked;

    /// <summary>
    /// Loads scene 0 as the device does at launch; its scripts start on the next frame.
    /// </summary>
    public static void Load()
    {
        if (!hooked)
        {
            // The handler ignores scene and mode, so Build runs after any scene load, not only
            // scene 0.
            SceneManager.sceneLoaded += (scene, mode) => Build();
            hooked = true;
        }
        // This only requests the load; the Step below ends the frame, which removes the old
        // objects and fires sceneLoaded, so Build has run by the time Load returns.
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>
    /// Objects are made before anything points at them: the gun exists before game.Gun is set, and
    /// continueBtn before its child buttons.
    /// </summary>
    public static void Build()
    {
        // Prefabs sit under a hidden holder, so they are never in play themselves.
        GameObject holder = Make("Prefabs", null);
        holder.SetActive(false);
        GameObject ball = Make("Ball", holder.transform, typeof(BulletScript), typeof(Rigidbody), typeof(Collider), typeof(MeshRenderer), typeof(TrailRenderer));
        // Instantiated copies keep the tag; the run loop tells balls among the gun's children by
        // the tags bullet and Blast.
        ball.tag = "bullet";
        Effect("BallHit", ball.transform);
        GameObject blast = Make("Blast", holder.transform, typeof(BulletScript), typeof(Rigidbody), typeof(Collider));
        blast.tag = "Blast";
        GameObject bottleBreak = Effect("BottleBreak", holder.transform);
        bottleBreak.AddComponent<AudioSource>().duration = 0.5f;

        // The object name matters, because the GameScript is reached with
        // GameObject.Find("GameScene").
        GameScript game = Make("GameScene", null, typeof(GameScript)).GetComponent<GameScript>();
        game.bottleBreakParticles = bottleBreak;
        // Each field gets its own Material object, so a change to one does not reach another.
        game.PinMat = new Material();
        game.PinMat1 = new Material();
        game.mainPlatformMat = new Material();
        game.PlatformMat = new Material();
        game.PoleMat = new Material();
        game.PinLineMat1 = new Material();
        game.PinLineMat2 = new Material();
        game.particleMats = new[] { new Material(), new Material() };
        game.LauncherMaterials = new[] { new Material(), new Material(), new Material() };
        // The six tables differ only in their blue value, and each holds the same ten-step
        // red-to-green ramp that Colors builds.
        game.PinColors = Colors(0.1f);
        game.PinLinesColors = Colors(0.2f);
        game.backgroundColors = Colors(0.3f);
        game.mainPlatformColors = Colors(0.4f);
        game.platformColors = Colors(0.5f);
        game.poleColors = Colors(0.6f);

        // Each rod starts low and holds six platforms as its children 0 to 5, then its boss pin and a pole.
        game.Stages = Make("Stages", null);
        game.rod = new[] { Rod("Rod", game.Stages.transform, "BossPin"), Rod("Rod1", game.Stages.transform, "BossPin1") };
        // Child 6 is the boss pin only because Rod adds it right after the six platforms; adding a
        // child ahead of it would shift this index and the platform indices used with
        // currentPlatform.
        game.BossPin = game.rod[0].transform.GetChild(6).gameObject;
        game.BossPin1 = game.rod[1].transform.GetChild(6).gameObject;
        // Each set holds 15 one-ring or 5 two-ring obstacles, and every obstacle starts inactive.
        game.SingleObstacles = Obstacles("SingleObstacles", 15, 1);
        game.SingleObstacles1 = Obstacles("SingleObstacles1", 15, 1);
        game.DoubleObstacles = Obstacles("DoubleObstacles", 5, 2);
        game.DoubleObstacles1 = Obstacles("DoubleObstacles1", 5, 2);

        GunScript gun = Make("gun", null, typeof(GunScript), typeof(Animator)).GetComponent<GunScript>();
        gun.transform.localPosition = new Vector3(0, 4.21f, -6f);
        gun.barrelEnd = Make("barrelEnd", gun.transform).transform;
        gun.barrelEnd.localPosition = new Vector3(0, 0, 1f);
        // The gun is given the templates under the inactive holder, not live objects.
        gun.bulletPrefab = ball;
        gun.blastPrefab = blast;
        game.Gun = gun.transform;
        game.Launcher = Make("Launcher", null, typeof(MeshRenderer));
        // It has no component besides its Transform, and its scale is zero.
        Make("transparentPin", null).transform.localScale = Vector3.zero;
        Make("glass1", null, typeof(AudioSource)).GetComponent<AudioSource>().duration = 0.2f;
        Make("wood1", null, typeof(AudioSource)).GetComponent<AudioSource>().duration = 0.2f;
        Make("wood2", null, typeof(AudioSource)).GetComponent<AudioSource>().duration = 0.2f;
        Effect("coins_p", null).AddComponent<AudioSource>().duration = 1f;
        Effect("bigBlast_p", null).AddComponent<AudioSource>().duration = 1f;
        Effect("underFire_p", null).GetComponent<ParticleSystem>().duration = 0;
        Make("AdsManager", null, typeof(GoogleMobileAdsDemoScript)).tag = "Ads";
        Make("Main Camera", null, typeof(CameraShaker)).transform.localPosition = new Vector3(0, 5f, -10f);
        Make("Screenshot", null, typeof(TakeScreenshot));

        // The title texts and the overlay show; the result screens and their buttons wait hidden.
        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        game.bg = UI("bg", canvas, true, typeof(Image)).GetComponent<Image>();
        game.blackOverlay = UI("blackOverlay", canvas, true, typeof(Image));
        game.guideText = UI("guideText", canvas, true, typeof(Text));
        game.MainLevelText = UI("MainLevelText", canvas, true, typeof(Text));
        game.LevelNumberText = UI("LevelNumberText", canvas, true, typeof(Text));
        game.BestScoreText = UI("BestScoreText", canvas, true, typeof(Text));
        game.BestCountText = UI("BestCountText", canvas, true, typeof(Text));
        game.LevelCountText = UI("LevelCountText", canvas, true, typeof(Text));
        game.MainScoreText = UI("MainScoreText", canvas, true, typeof(Text));
        UI("ScoreCountText", canvas, true, typeof(Text));
        UI("BottleCountText", canvas, true, typeof(Text));
        game.LevelPassText = UI("LevelPassText", canvas, false, typeof(Text));
        game.LevelFailText = UI("LevelFailText", canvas, false, typeof(Text));
        game.PercentageText = UI("PercentageText", canvas, false, typeof(Text));
        // The two buttons differ only in the flag passed to RestartGame: false for the next level,
        // true for a restart.
        game.NextLevelBtn = Button("NextLevelBtn", canvas, false, () => game.RestartGame(false));
        game.restartBtn = Button("restartBtn", canvas, false, () => game.RestartGame(true));
        game.continueBtn = Button("continueBtn", canvas, false, game.ContinueFunction);
        // These children are created active, but they show only while their parent continueBtn is
        // active.
        game.cancelBtn = Button("cancelBtn", game.continueBtn.transform, true, game.CancelFunction);
        game.ChanceTime = UI("ChanceTime", game.continueBtn.transform, true, typeof(Image)).GetComponent<Image>();
        game.RateMenu = UI("RateMenu", canvas, false);
        Button("RateNowBtn", game.RateMenu.transform, true, game.RateNow);
        Button("RateLaterBtn", game.RateMenu.transform, true, game.RateLater);
        // The chained assignment stores the same button object in both GameScript's FireBtn and
        // the gun's MegaFire; it starts hidden.
        game.FireBtn = gun.MegaFire = Button("MegaFire", canvas, false, gun.FireBig);
        gun.meter = UI("meter", canvas, true, typeof(Image)).GetComponent<Image>();
        // The meter starts empty.
        gun.meter.fillAmount = 0;
        // Alpha 0 makes the overlay fully transparent at start.
        UI("heatOverlay", canvas, true, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        GameObject encouraging = UI("EncouragingTexts", canvas, true, typeof(Animator), typeof(textAnim), typeof(AudioSource));
        encouraging.GetComponent<textAnim>().tSound = encouraging.GetComponent<AudioSource>();
        for (int i = 0; i < 5; i++)
        {
            // The five objects EncouragingText0 to EncouragingText4 are active, but their Image
            // components are switched off.
            UI("EncouragingText" + i, encouraging.transform, true, typeof(Image)).GetComponent<Image>().enabled = false;
        }
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // With worldPositionStays false, positions set later stay relative to the parent, and a
        // null parent leaves the object at the root.
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject UI(string name, Transform parent, bool shown, params Type[] components)
    {
        // The spread puts RectTransform first in the component list, ahead of the caller's types.
        GameObject go = Make(name, parent, [typeof(RectTransform), .. components]);
        go.SetActive(shown);
        return go;
    }

    static GameObject Button(string name, Transform parent, bool shown, Action onClick)
    {
        GameObject button = UI(name, parent, shown, typeof(Image), typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static GameObject Effect(string name, Transform parent)
    {
        GameObject effect = Make(name, parent, typeof(ParticleSystem));
        // Every effect defaults to half a second, and some callers set another value afterwards.
        effect.GetComponent<ParticleSystem>().duration = 0.5f;
        return effect;
    }

    static GameObject Solid(string name, Transform parent, string tag)
    {
        GameObject solid = Make(name, parent, typeof(Collider), typeof(MeshRenderer));
        solid.tag = tag;
        return solid;
    }

    static GameObject Rod(string name, Transform stages, string bossName)
    {
        GameObject rod = Make(name, stages);
        for (int p = 0; p < 6; p++)
        {
            GameObject platform = Solid("Platform" + p, rod.transform, "platform");
            // Platforms step down 1.44 units each: Platform0 sits at y 0, Platform3 at −4.32 and
            // Platform5 at −7.2.
            platform.transform.localPosition = new Vector3(0, -1.44f * p, 0);
            for (int b = 0; b < 16; b++)
            {
                // Each platform holds Bottle0 to Bottle15 as children 0 to 15, and Rope becomes
                // child 16.
                Solid("Bottle" + b, platform.transform, "bottle");
            }
            Solid("Rope", platform.transform, "Rope");
        }
        GameObject boss = Solid(bossName, rod.transform, "BossBottle");
        boss.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
        // The pole becomes child 7 of the rod, after the boss pin.
        Solid("Pole", rod.transform, "pole");
        return rod;
    }

    /// <summary>
    /// A container, low, of hidden obstacles; a double obstacle holds two rings. Their pieces are the
    /// solid parts.
    /// </summary>
    static GameObject[] Obstacles(string name, int count, int rings)
    {
        Transform container = Make(name, null).transform;
        // The container sits three units below the origin.
        container.localPosition = new Vector3(0, -3f, 0);
        GameObject[] obstacles = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Obstacles are named after their container and index, so "SingleObstacles" with index
            // 3 gives "SingleObstacles3".
            obstacles[i] = Make(name + i, container);
            obstacles[i].SetActive(false);
            for (int r = 0; r < rings; r++)
            {
                // A one-ring obstacle holds its two pieces directly. A two-ring obstacle holds
                // Ring0 and Ring1, each with Piece0 and Piece1, which makes four pieces.
                Transform ring = rings == 1 ? obstacles[i].transform : Make("Ring" + r, obstacles[i].transform).transform;
                for (int p = 0; p < 2; p++)
                {
                    Solid("Piece" + p, ring, "Obstacle");
                }
            }
        }
        return obstacles;
    }

    static Color[] Colors(float blue)
    {
        Color[] colors = new Color[10];
        for (int i = 0; i < colors.Length; i++)
        {
            // Red climbs and green falls over the ten entries: i=0 gives (0, 1, blue), i=3 gives
            // about (0.33, 0.67, blue), and i=9 gives (1, 0, blue).
            colors[i] = new Color(i / 9f, 1 - i / 9f, blue, 1);
        }
        return colors;
    }
}
