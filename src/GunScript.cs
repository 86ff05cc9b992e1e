/*
 * Fires physics bullets while the left mouse button is held and charges a heat meter that unlocks
 * a one-off big blast. Update reads flags on GameManager.Instance, fills or drains meterVal, and
 * starts the Fire coroutine whenever none is pending. Fire spawns one bullet and latches
 * MeterFilled once the meter is full. FireBig clears bullets, turns obstacles into triggers and
 * starts FireBigAction, which launches the blast and restores the flags. Objects named gun,
 * heatOverlay and underFire_p must exist in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;

public class GunScript : MonoBehaviour {
	public GameObject bulletPrefab;
	public GameObject blastPrefab;
	public Transform barrelEnd;
	public Image meter;
	public GameObject MegaFire;
	/// <summary>
	/// True while a Fire or big-blast coroutine is pending; Update starts no new Fire until it is
	/// cleared.
	/// </summary>
	bool beingFired;
	/// <summary>
	/// Heat level mirrored into meter.fillAmount; 40 charging frames of +0.025 take it from 0 to
	/// about 1.
	/// </summary>
	float meterVal;
	private void Start() {
		bulletPrefab.SetActive(true);
	}
	public void FireBig()
	{
			bulletPrefab.SetActive(false);
			beingFired = true;
			GameManager.Instance.isAllowed = false;
			// Cancels any Fire still in its delay, so no ordinary bullet spawns. It runs before
			// FireBigAction starts, because calling it afterwards would stop that coroutine too.
			StopAllCoroutines();
			GameObject[] gos = GameObject.FindGameObjectsWithTag("bullet");
			GameObject[] obst = GameObject.FindGameObjectsWithTag("Obstacle");
			foreach(GameObject go in gos) { Destroy(go); }
			foreach (GameObject so in obst)
			{
				// Trigger colliders no longer block objects physically.
				so.GetComponent<Collider>().isTrigger = true;
			}
			GameManager.Instance.obstaclesTriggered = true;
			meterVal = 0;
			meter.fillAmount = meterVal;
			MegaFire.SetActive(false);
			GameManager.Instance.BlastFired = true;
			StartCoroutine(FireBigAction());
			GameObject.Find("heatOverlay").GetComponent<Image>().color = new Color(1, 1, 1, 0);
			GameObject.Find("underFire_p").GetComponent<ParticleSystem>().Stop();
	}
	IEnumerator FireBigAction()
	{
		CameraShaker.Instance.ShakeOnce(1.0f, 1.0f, 1.0f, 0.5f);
		yield return new WaitForSeconds(0.1f);
		GameObject blast = Instantiate(blastPrefab, barrelEnd.position, barrelEnd.rotation);
		blast.transform.SetParent(GameObject.Find("gun").transform);
		blast.transform.localScale = new Vector3(.3f, .3f, .3f);
		blast.GetComponent<Rigidbody>().AddForce(barrelEnd.forward * 400);
		// The lines below undo FireBig's lockout once the blast has been launched.
		GameManager.Instance.BlastFired = false;
		bulletPrefab.SetActive(true);
		GameManager.Instance.isAllowed = true;
		GameManager.Instance.MeterFilled = false;
		beingFired = false;
	}
	IEnumerator Fire ()
    {
		beingFired = true;
		yield return new WaitForSeconds(0.025f);
		GetComponent<Animator>().SetBool("vibrate", true);
		// A full meter latches MeterFilled, which stops both charging and draining in Update until
		// FireBigAction clears it.
		if (meterVal >= 1)
		{
			GameManager.Instance.MeterFilled = true;
			MegaFire.SetActive(true);
		}
		GameObject bullet = Instantiate(bulletPrefab, barrelEnd.position, barrelEnd.rotation);
		bullet.transform.SetParent(GameObject.Find("gun").transform);
		bullet.transform.localScale = new Vector3(.15f, .15f, .15f);
		bullet.GetComponent<Rigidbody>().AddForce(barrelEnd.forward * 400);
		beingFired = false;
	}
	void Update()
    {
		if (GameManager.Instance.isAllowed)
		{
				// Unlocks the big-shot button once the meter is full.
				if (GameManager.Instance.MeterFilled|| meterVal >= 1f)
				{
					MegaFire.GetComponent<Button>().interactable = true;
					MegaFire.GetComponent<Image>().raycastTarget = true;
			}

				if (Input.GetMouseButton(0))
				{
					// Charging needs contact with bottles. The <= 1 check lets meterVal overshoot
					// 1 by at most one 0.025 step.
					if (meterVal <= 1 && !GameManager.Instance.MeterFilled && GameManager.Instance.touchingBottles)
					{
						meterVal += 0.025f;
					if (GameObject.Find("heatOverlay").GetComponent<Image>().color.a <1f)
					{
						GameObject.Find("heatOverlay").GetComponent<Image>().color = new Color(GameObject.Find("heatOverlay").GetComponent<Image>().color.r, GameObject.Find("heatOverlay").GetComponent<Image>().color.g, GameObject.Find("heatOverlay").GetComponent<Image>().color.b, GameObject.Find("heatOverlay").GetComponent<Image>().color.a + 0.01f);
						if (!GameObject.Find("underFire_p").GetComponent<ParticleSystem>().isPlaying)
						{
							GameObject.Find("underFire_p").GetComponent<ParticleSystem>().Play();
						}
					}
					meter.fillAmount = meterVal;
				}
					// Firing does not depend on charging; the flag limits shooting to one pending
					// Fire at a time.
					if (!beingFired)
						StartCoroutine(Fire());
				}
				else
				{
					GetComponent<Animator>().SetBool("vibrate", false);
					if (meterVal > 0 && !GameManager.Instance.MeterFilled)
					{
						// Drains ten times slower than it charges, so a full meter empties after
						// 400 frames with the button released.
						meterVal -= 0.0025f;
						meter.fillAmount = meterVal;

					if (GameObject.Find("heatOverlay").GetComponent<Image>().color.a > 0f)
					{
						GameObject.Find("heatOverlay").GetComponent<Image>().color = new Color(GameObject.Find("heatOverlay").GetComponent<Image>().color.r, GameObject.Find("heatOverlay").GetComponent<Image>().color.g, GameObject.Find("heatOverlay").GetComponent<Image>().color.b, GameObject.Find("heatOverlay").GetComponent<Image>().color.a - 0.01f);
						if (GameObject.Find("underFire_p").GetComponent<ParticleSystem>().isPlaying)
						{
							GameObject.Find("underFire_p").GetComponent<ParticleSystem>().Stop();
						}
					}
				}
			}
		}
		else
		{
			GetComponent<Animator>().SetBool("vibrate", false);
		}
		// Runs every frame while LevelFinished holds, keeping the meter at zero.
		if (GameManager.Instance.LevelFinished)
			{
			meterVal = 0;
			meter.fillAmount = meterVal;
			}
		}
}
