/*
 * Saves a screenshot on Return, numbering it past the last number used and past any existing file.
 */
using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour
{
  int screenshotCount;

  void Update()
  {
	if (Input.GetKeyDown(KeyCode.Return))
	{
		do
		{
			screenshotCount++;
		} while (File.Exists("screenshot" + screenshotCount + ".png"));

		ScreenCapture.CaptureScreenshot("screenshot" + screenshotCount + ".png", 1);
	}
	}
}
