/*
 * Lists the phases of a camera shake: fading in, sustained, fading out or inactive.
 */
namespace EZCameraShake
{
	public enum CameraShakeState
	{
		FadingIn,
		FadingOut,
		Sustained,
		Inactive
	}
}
