/*
 * Clears the scaleText animator flag and hides the Image on each direct child of EncouragingTexts;
 * also plays the assigned sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class textAnim : MonoBehaviour {

	public AudioSource tSound;

	void ChangeAnimBool()
	{
		GetComponent<Animator>().SetBool("scaleText", false);
		Transform arrRect = GameObject.Find("EncouragingTexts").GetComponent<RectTransform>();
		foreach (RectTransform child in arrRect)
		{
			child.gameObject.GetComponent<Image>().enabled = false;
		}
	}
	void PlayTextSound()
	{
		tSound.Play();
	}
}
