/*
 * Handles collisions for fired projectiles, and the projectile's own tag picks the behaviour. A
 * "bullet" breaks single bottles, chips at the boss bottle, or ends its shot on poles, ropes,
 * platforms and obstacles. A "Blast" clears every live bottle on a platform or lands a heavy hit
 * on the boss. Every outcome updates the shared counters in GameManager.Instance and redraws the
 * score and bottle texts cached in Start. Milestones hand control to GameScript on "GameScene":
 * MoveNextPlatform at each multiple of 16 bottles, ChangeStages after the first boss, and level
 * completion with PlayerPrefs saves after the second.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletScript : MonoBehaviour {

	/// <summary>
	/// Public, but Start always overwrites it with the Text on the object named "ScoreCountText",
	/// so any Inspector value is replaced.
	/// </summary>
	public Text scoreText;
	public Text bottleCountText;
	/// <summary>
	/// These UI references are copied from GameScript's public fields in Start, so that the boss
	/// and obstacle branches can lock the blast button or show the continue screen.
	/// </summary>
	GameObject blastBtn;
	GameObject restartButton;
	GameObject overlay;
    GameObject levelResult;
    GameObject percentText;
    GameObject continueBtn;
    GameObject cancelBtn;


	// Use this for initialization
	void Start () {
        // Each lookup needs "GameScene" to exist when Start runs; otherwise Find returns null and
        // the GetComponent call throws.
        levelResult = GameObject.Find("GameScene").GetComponent<GameScript>().LevelFailText;
        percentText = GameObject.Find("GameScene").GetComponent<GameScript>().PercentageText;
        blastBtn = GameObject.Find("GameScene").GetComponent<GameScript>().FireBtn;
		restartButton = GameObject.Find("GameScene").GetComponent<GameScript>().restartBtn;
		overlay = GameObject.Find("GameScene").GetComponent<GameScript>().blackOverlay;
        continueBtn = GameObject.Find("GameScene").GetComponent<GameScript>().continueBtn;
        cancelBtn = GameObject.Find("GameScene").GetComponent<GameScript>().cancelBtn;
        scoreText = GameObject.Find("ScoreCountText").GetComponent<Text>();
        bottleCountText = GameObject.Find("BottleCountText").GetComponent<Text>();
	}

	/// <summary>
	/// Runs once when a contact begins. The projectile's tag selects the outer branch and the other
	/// object's tag selects the case inside it.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
    {
        if (transform.tag == "bullet")
        {
            // Any bullet contact plays the glass sound, whatever it hits. The sound is only
            // started when it isn't already playing, so rapid hits don't restart it mid-sound.
            if (GameObject.Find("glass1").GetComponent<AudioSource>().isPlaying == false)
            {
                GameObject.Find("glass1").GetComponent<AudioSource>().Play();
            }

            if (collision.transform.tag == "bottle")
            {
                // isAllowed gates scoring; while it is false, a bullet that hits a bottle just
                // disappears without counting.
                if (GameManager.Instance.isAllowed == true)
                {    
                    
                    GameManager.Instance.touchingBottles = true;
                    // textCount is the hit streak used for encouragement messages; an Obstacle hit
                    // resets it to 0.
                    GameManager.Instance.textCount += 1;

                    GameManager.Instance.bottleCount += 1;
                    // Each bottle is worth LevelCount points, e.g. 3 points per bottle on level 3.
                    GameManager.Instance.score = GameManager.Instance.score + GameManager.Instance.LevelCount;
                    // Pads to two digits: a score of 7 shows as "07", while 12 shows as "12".
                    if (GameManager.Instance.score < 10)
                    {
                        scoreText.text = "0" + GameManager.Instance.score.ToString();
                    }
                    else
                        scoreText.text = GameManager.Instance.score.ToString();

                    if (GameManager.Instance.bottleCount < 10)
                    {
                        bottleCountText.text = "0" + GameManager.Instance.bottleCount.ToString();
                    }
                    else
                        bottleCountText.text = GameManager.Instance.bottleCount.ToString();

                    // The bottle is hidden and made non-solid rather than destroyed, so its child
                    // effect at index 0 can still play. The blast branch also uses the disabled
                    // collider to skip bottles that are already broken.
                    collision.gameObject.GetComponent<Collider>().enabled = false;
                    collision.gameObject.GetComponent<MeshRenderer>().enabled = false;
                    collision.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                    // Destroy is deferred to the end of the frame, so the checks below still run
                    // for this bullet.
                    Destroy(gameObject);
                    // At each multiple of 16 bottles (16, 32, 48...), scoring stops and GameScript
                    // moves to the next platform. fromBlast = false records that a bullet, not a
                    // blast, reached the count.
                    if (GameManager.Instance.bottleCount % 16 == 0)
                    {
                        GameManager.Instance.isAllowed = false;
                        GameManager.Instance.fromBlast = false;
                        GameObject.Find("GameScene").GetComponent<GameScript>().MoveNextPlatform();

                    }
                    // Every tenth hit since the last obstacle enables one of the first five
                    // children of EncouragingTexts at random and starts its scale animation.
                    // Random.Range's int upper bound of 5 is exclusive.
                    if (GameManager.Instance.textCount % 10 == 0)
                    {
                        GameObject.Find("EncouragingTexts").transform.GetChild(Random.Range(0, 5)).gameObject.GetComponent<Image>().enabled = true;
                        GameObject.Find("EncouragingTexts").GetComponent<Animator>().SetBool("scaleText", true);
                    }

                }
                else
                {
                    Destroy(gameObject);
                }

            }
            else if (collision.transform.tag == "BossBottle")
            {
                // Boss hits are not bottle hits, so touchingBottles is cleared, as in every
                // non-bottle case.
                GameManager.Instance.touchingBottles = false;
                GameManager.Instance.bossBottleHitCount += 1;
                // The pulse tween on transparentPin starts only when no iTween is attached yet, so
                // rapid hits don't stack scaling. GameScene's resetTransparentBottle runs when the
                // tween completes.
                if (GameObject.Find("transparentPin").GetComponent<iTween>() == null)
                {
                    iTween.ScaleTo(GameObject.Find("transparentPin"),
                                   iTween.Hash("x", 1.6f,
                                               "y", 1.3f,
                                               "z", 1.6f,
                                               "time", 0.15f,
                                               "easetype", "linear",
                                               "oncomplete", "resetTransparentBottle",
                                               "oncompletetarget", GameObject.Find("GameScene")));                
                }

                Destroy(gameObject);
                // On exactly the 25th hit the boss falls. The blast button is locked, the boss
                // counts as 32 bottles plus 50 points, coins and vibration play, and isAllowed
                // stops further scoring.
                if (GameManager.Instance.bossBottleHitCount == 25)
                {
                    blastBtn.GetComponent<Image>().raycastTarget = false;
                    blastBtn.GetComponent<Button>().interactable = false;
                    GameManager.Instance.stageCount += 1;
                    GameManager.Instance.bottleCount += 32;
                    GameManager.Instance.score += 50;
                    scoreText.text = GameManager.Instance.score.ToString();
                    bottleCountText.text = GameManager.Instance.bottleCount.ToString();
                    collision.transform.GetComponent<MeshRenderer>().enabled = false;
                    collision.transform.GetComponent<Collider>().enabled = false;
                    GameObject.Find("coins_p").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("coins_p").GetComponent<AudioSource>().Play();
                    Handheld.Vibrate();
                    GameManager.Instance.isAllowed = false;
                    // stageCount picks the outcome. After the first boss, GameScript changes
                    // stage. After the second, LevelCount advances, LevelFinished is set, and the
                    // new level is saved to PlayerPrefs.
                    if (GameManager.Instance.stageCount == 1)
                    {
                        GameObject.Find("GameScene").GetComponent<GameScript>().ChangeStages();
                    }
                    else if (GameManager.Instance.stageCount == 2)
                    {
                         GameManager.Instance.LevelCount += 1;
                        GameManager.Instance.LevelFinished = true;
                        GameObject.Find("gun").GetComponent<Animator>().SetBool("vibrator", false);
                        PlayerPrefs.SetInt("LevelCount", GameManager.Instance.LevelCount);
                        // GetInt returns 0 when "HighScore" has never been saved, so any positive
                        // score is stored on the first finish.
                        if (GameManager.Instance.score > PlayerPrefs.GetInt("HighScore"))
                        {
                            PlayerPrefs.SetInt("HighScore", GameManager.Instance.score);
                        }
                    }

                }
            }
            else if (collision.transform.tag == "pole" || collision.transform.tag == "Rope" || collision.transform.tag == "platform")
            {
                // Hitting the frame ends the shot with a wood sound and no score.
                GameManager.Instance.touchingBottles = false;
                if (GameObject.Find("wood1").GetComponent<AudioSource>().isPlaying == false)
                {
                    GameObject.Find("wood1").GetComponent<AudioSource>().Play();
                }
                Destroy(gameObject);
            }
            else if (collision.transform.tag == "Obstacle")
            {
                GameManager.Instance.touchingBottles = false;
                // An obstacle ends the run. The encouragement streak resets, every object tagged
                // "bullet" is destroyed, and scoring stops.
                GameManager.Instance.textCount = 0;
                GameObject.Find("wood2").GetComponent<AudioSource>().Play();
                GameObject[] balls = GameObject.FindGameObjectsWithTag("bullet");
                foreach (GameObject ball in balls)
                {
                    Destroy(ball);
                }
                GameManager.Instance.isAllowed = false;
                // The first failure offers a continue: secondChance is set and the overlay,
                // continue and restart buttons are shown. Once continuedAlready is true,
                // GameScript's CancelFunction runs instead.
                if (GameManager.Instance.continuedAlready == false)
                {
                    GameManager.Instance.secondChance = true;
                    overlay.SetActive(true);
                    continueBtn.SetActive(true);
                    restartButton.SetActive(true);
                }
                else
                {
                    GameObject.Find("GameScene").GetComponent<GameScript>().CancelFunction();

                }

                // If the bullet carries a child effect, the child is detached and the bullet
                // hidden before destruction, so the effect can play on after the bullet is gone.
                if (transform.childCount > 0)
                {
                    Transform child = transform.GetChild(0);
                    child.parent = null;
                    GetComponent<MeshRenderer>().enabled = false;
                    GetComponent<TrailRenderer>().enabled = false;
                    child.GetComponent<ParticleSystem>().Play();
                    Destroy(gameObject);
				}


            }
            

        }
        else if (transform.tag == "Blast")
        {
            GameManager.Instance.touchingBottles = false;
            // Every blast contact shakes the camera and plays bigBlast_p, whatever it hits.
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 5, 0.5f, 0.5f);
            GameObject.Find("bigBlast_p").GetComponent<ParticleSystem>().Play();
            GameObject.Find("bigBlast_p").GetComponent<AudioSource>().Play();
            if(collision.transform.tag == "BossBottle")
            {
                // A blast on the boss gives 50 points and counts as 10 hits. For example, 18 hits
                // before the blast becomes 28, which passes the >= 25 check below.
                GameManager.Instance.score = GameManager.Instance.score + 50;
                scoreText.text = GameManager.Instance.score.ToString();
                bottleCountText.text = GameManager.Instance.bottleCount.ToString();
                Handheld.Vibrate();
                Destroy(gameObject);
                GameManager.Instance.bossBottleHitCount = GameManager.Instance.bossBottleHitCount + 10;
                if(GameManager.Instance.bossBottleHitCount >= 25)
                {
                    GameManager.Instance.bottleCount += 32;
                    blastBtn.GetComponent<Image>().raycastTarget = false;
                    blastBtn.GetComponent<Button>().interactable = false;
                    GameManager.Instance.stageCount += 1;
                    GameManager.Instance.isAllowed = false;
                    collision.transform.GetComponent<MeshRenderer>().enabled = false;
                    collision.transform.GetComponent<Collider>().enabled = false;
                    GameObject.Find("coins_p").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("coins_p").GetComponent<AudioSource>().Play();
                    if (GameManager.Instance.stageCount == 1)
                    {
                        GameObject.Find("GameScene").GetComponent<GameScript>().ChangeStages();
                    }
                    else if (GameManager.Instance.stageCount == 2)
                    {

                        GameManager.Instance.LevelCount += 1;
                        GameManager.Instance.LevelFinished = true;
                        GameObject.Find("gun").GetComponent<Animator>().SetBool("vibrator", false);
                        PlayerPrefs.SetInt("LevelCount", GameManager.Instance.LevelCount);
                        if (GameManager.Instance.score > PlayerPrefs.GetInt("HighScore"))
                        {
                            PlayerPrefs.SetInt("HighScore", GameManager.Instance.score);
                        }

                    }

                }
            }
            else if (collision.transform.tag == "bottle" || collision.transform.tag == "Rope" || collision.transform.tag == "platform")
            {

                // alreadyRun lets only the first qualifying blast contact clear a platform; this
                // class sets it but never clears it.
                if (GameManager.Instance.alreadyRun == false)
                {
                    Debug.Log(collision.transform.name);
                    GameManager.Instance.alreadyRun = true;
                    Destroy(gameObject);
                    // For a bottle or rope, the platform is the hit object's parent; for a direct
                    // platform hit, it is the hit object itself.
                    Transform platform = collision.transform.parent;
                    if (collision.transform.tag == "platform")
                    {
                        platform = collision.transform;
                    }

                    int incCount = 0;
                    foreach (Transform child in platform)
                    {

                        // Only bottles whose collider is still enabled count, so bottles already
                        // broken by bullets are skipped. Each counted bottle is hidden and plays
                        // its child effect and sound.
                        if (child.GetComponent<Collider>().enabled == true && child.tag == "bottle")
                        {
                            incCount++;
                            child.GetComponent<Collider>().enabled = false;
                            child.GetComponent<MeshRenderer>().enabled = false;
                            child.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                            child.transform.GetChild(0).GetComponent<AudioSource>().Play();

                        }
                    }
                    // For example, 5 remaining bottles at LevelCount 2 add 10 points and 5
                    // bottles.
                    GameManager.Instance.score += incCount * GameManager.Instance.LevelCount;
                    GameManager.Instance.bottleCount += incCount;
                    scoreText.text = GameManager.Instance.score.ToString();
                    bottleCountText.text = GameManager.Instance.bottleCount.ToString();
                    if (GameManager.Instance.bottleCount % 16 == 0)
                    {
                        GameManager.Instance.isAllowed = false;
                        // fromBlast = true tells GameScript that a blast, not a bullet, cleared
                        // the platform.
                        GameManager.Instance.fromBlast = true;
                        GameObject.Find("GameScene").GetComponent<GameScript>().MoveNextPlatform();

                    }
                }


            }
        }



    }

	/// <summary>
	/// When a projectile enters an obstacle's trigger, every child under that obstacle's parent is
	/// destroyed, including the obstacle itself.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Obstacle")
		{
			foreach (Transform childObs in other.transform.parent)
			{
				if (other.transform.parent.childCount > 0)
				{
					Destroy(childObs.gameObject);
				}
			}
		}
	}






	// Update is called once per frame
	void Update () {
		
	}
}
