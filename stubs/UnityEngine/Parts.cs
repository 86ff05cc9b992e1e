// Stand-in for the Unity engine's parts: colliders, bodies, animators, sounds, effects, renderers and materials.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    /// <summary>
    /// No physics runs, so forces are only kept.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 force;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any name is stored here, while Unity warns and ignores a parameter its controller
            // lacks.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    /// <summary>
    /// A play lasts duration game seconds; with duration 0 it lasts until Stop.
    /// </summary>
    public class Playback : Behaviour
    {
        public float duration;
        bool playing;
        double endTime;

        public bool isPlaying
        {
            get { return playing && (duration <= 0 || Time.now < endTime); }
        }

        public void Play()
        {
            playing = true;
            endTime = Time.now + duration;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AudioSource : Playback
    {
    }

    public class ParticleSystem : Playback
    {
    }

    public class Material
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// materials and sharedMaterials hand out a copy of the array, as in Unity.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] list = new Material[0];

        public Material material
        {
            // Returns the stored material itself, the same object sharedMaterials holds; Unity's
            // getter gives the renderer its own copy of the shared material on first use.
            get { return list.Length > 0 ? list[0] : null; }
            set
            {
                if (list.Length == 0)
                {
                    list = new Material[1];
                }
                list[0] = value;
            }
        }

        public Material[] materials
        {
            get { return (Material[])list.Clone(); }
            set { list = (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])list.Clone(); }
            set { list = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }
}
