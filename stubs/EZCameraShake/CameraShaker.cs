// Stand-in for the EZ Camera Shake package: shakes the camera it sits on, then puts it back.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        public CameraShakeState State = CameraShakeState.Inactive;
        Vector3 restPosition;
        float magnitude, fadeInTime, fadeOutTime, elapsed;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Roughness is how fast the shake jitters; here it jitters every frame.
        /// </summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (State == CameraShakeState.Inactive)
            {
                restPosition = transform.localPosition;
            }
            // Each call replaces the running shake. The package's ShakeOnce instead adds another
            // shake instance, runs several together and returns the new one.
            this.magnitude = magnitude;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
            elapsed = 0;
            State = CameraShakeState.FadingIn;
        }

        void Update()
        {
            if (State == CameraShakeState.Inactive)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float strength;
            if (State == CameraShakeState.FadingIn)
            {
                strength = Clamp01(elapsed / fadeInTime);
                if (elapsed >= fadeInTime)
                {
                    State = CameraShakeState.FadingOut;
                    elapsed = 0;
                }
            }
            else
            {
                strength = 1 - Clamp01(elapsed / fadeOutTime);
                if (elapsed >= fadeOutTime)
                {
                    State = CameraShakeState.Inactive;
                    transform.localPosition = restPosition;
                    return;
                }
            }
            // Only the x and y of the position move; the package's shaker also rotates the camera.
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * (magnitude * strength);
        }

        static float Clamp01(float value)
        {
            return value > 1 ? 1 : value;
        }
    }
}
