using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the game's scene and plays one level as a player would.
/// </summary>
public static class Program
{
    public static void Main()
    {
        if (!PlayLevel())
        {
            Environment.Exit(1);
        }
    }

    /// <summary>
    /// A tap, then fire held: each ball that leaves the gun meets what stands in front of it, and
    /// MegaFire is tapped when it lights while shooting is allowed. Stops when the next-level button
    /// shows, or false after ten minutes of game time.
    /// </summary>
    public static bool PlayLevel()
    {
        GameScene.Load();
        Engine.Step();
        Console.WriteLine("Level " + GameManager.Instance.LevelCount + ": tap to start");
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
        foreach (string container in new[] { "SingleObstacles", "DoubleObstacles" })
        {
            foreach (Transform obstacle in GameObject.Find(container).transform)
            {
                if (obstacle.gameObject.activeSelf)
                {
                    Console.WriteLine("Obstacle: " + obstacle.name);
                }
            }
        }
        Input.SetMouseButton(0, true);
        HashSet<GameObject> met = new HashSet<GameObject>();
        int platform = 0, stage = 0;
        for (int frame = 0; frame < 60 * 600; frame++)
        {
            Engine.Step();
            foreach (Transform ball in GameObject.Find("gun").transform)
            {
                if ((ball.tag == "bullet" || ball.tag == "Blast") && met.Add(ball.gameObject) && GameManager.Instance.stageCount < 2)
                {
                    Physics.Contact(ball.gameObject, InFront());
                }
            }
            GameObject megaFire = GameObject.Find("MegaFire");
            if (megaFire != null && GameManager.Instance.isAllowed)
            {
                megaFire.GetComponent<Button>().Click();
            }
            // What the encouraging text's animation does at its events.
            GameObject encouraging = GameObject.Find("EncouragingTexts");
            if (encouraging.GetComponent<Animator>().GetBool("scaleText"))
            {
                encouraging.SendMessage("PlayTextSound");
                encouraging.SendMessage("ChangeAnimBool");
            }
            if (GameManager.Instance.stageCount != stage)
            {
                stage = GameManager.Instance.stageCount;
                Console.WriteLine("Stage " + stage + " cleared: score " + GameManager.Instance.score + ", bottles " + GameManager.Instance.bottleCount);
            }
            else if (GameManager.Instance.currentPlatform != platform)
            {
                platform = GameManager.Instance.currentPlatform;
                Console.WriteLine("Stage " + (stage + 1) + (platform < 6 ? ", platform " + (platform + 1) : ", boss pin") + ": score " + GameManager.Instance.score + ", bottles " + GameManager.Instance.bottleCount);
            }
            if (GameObject.Find("NextLevelBtn") != null)
            {
                Input.SetMouseButton(0, false);
                Console.WriteLine("Level passed: score " + GameManager.Instance.score + ", bottles " + GameManager.Instance.bottleCount + ", best " + PlayerPrefs.GetInt("HighScore") + ", level saved " + PlayerPrefs.GetInt("LevelCount"));
                return true;
            }
        }
        Console.WriteLine("The level did not end");
        return false;
    }

    /// <summary>
    /// The current platform's first solid bottle, else the platform itself, or the boss pin past the
    /// sixth platform.
    /// </summary>
    static GameObject InFront()
    {
        GameScript game = GameObject.Find("GameScene").GetComponent<GameScript>();
        Transform target = game.rod[GameManager.Instance.stageCount].transform.GetChild(GameManager.Instance.currentPlatform);
        foreach (Transform child in target)
        {
            if (child.tag == "bottle" && child.GetComponent<Collider>().enabled)
            {
                return child.gameObject;
            }
        }
        return target.gameObject;
    }
}
