using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on the example's scene as a new player would, and plays it with taps and contacts.
/// </summary>
static class Play
{
    public static StringWriter Log;

    /// <summary>
    /// A fresh install at the given level: the scene loaded, then its scripts started.
    /// </summary>
    public static GameScript Launch(int level = 0)
    {
        Input.SetMouseButton(0, false);
        GameScene.Load();
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.DeleteAll();
        if (level > 0)
        {
            PlayerPrefs.SetInt("LevelCount", level);
        }
        Time.timeScale = 1;
        Log = new StringWriter();
        System.Console.SetOut(Log);
        Engine.Step();
        return Game;
    }

    /// <summary>
    /// Launches, taps, and waits for the rod to rise and shooting to be allowed.
    /// </summary>
    public static GameScript Begin(int level = 1)
    {
        Launch(level);
        Tap();
        Engine.Step(200);
        Assert.True(GameManager.Instance.isAllowed);
        return Game;
    }

    public static GameScript Game
    {
        get { return GameObject.Find("GameScene").GetComponent<GameScript>(); }
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static void Tap()
    {
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
    }

    public static void Click(GameObject button)
    {
        button.GetComponent<Button>().Click();
    }

    /// <summary>
    /// Holds fire until the gun lets a ball go, and returns it.
    /// </summary>
    public static GameObject Fire()
    {
        Input.SetMouseButton(0, true);
        for (int frame = 0; frame < 10; frame++)
        {
            Engine.Step();
            foreach (Transform child in Find("gun").transform)
            {
                if (child.tag == "bullet")
                {
                    Input.SetMouseButton(0, false);
                    return child.gameObject;
                }
            }
        }
        throw new Xunit.Sdk.XunitException("no ball left the gun");
    }

    /// <summary>
    /// A ball from the gun meets the target.
    /// </summary>
    public static void Shoot(GameObject target)
    {
        GameObject ball = Fire();
        Physics.Contact(ball, target);
        Engine.Step();
    }

    /// <summary>
    /// Shows MegaFire as a full meter does, taps it, and returns the blast once it leaves the gun.
    /// </summary>
    public static GameObject Blast()
    {
        Game.FireBtn.SetActive(true);
        Click(Game.FireBtn);
        Engine.Step(7);
        foreach (Transform child in Find("gun").transform)
        {
            if (child.tag == "Blast")
            {
                return child.gameObject;
            }
        }
        throw new Xunit.Sdk.XunitException("no blast left the gun");
    }

    public static GameObject Piece(GameObject obstacle)
    {
        return obstacle.transform.GetChild(0).gameObject;
    }

    public static GameObject Platform(int stage, int index)
    {
        return Game.rod[stage].transform.GetChild(index).gameObject;
    }

    public static GameObject Bottle(int stage, int platform, int index)
    {
        return Platform(stage, platform).transform.GetChild(index).gameObject;
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }
}
