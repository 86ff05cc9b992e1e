// Stand-in for the Unity engine's scene objects: objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Removes a GameObject with its children, or a component, at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// The clone keeps the original's local position, rotation and scale under its new parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Clone(original, parent);
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            Type transformType = original.transform.GetType();
            GameObject clone = new GameObject(original.name, transformType);
            clone.tag = original.tag;
            clone.SetActive(original.activeSelf);
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localEulerAngles = original.transform.localEulerAngles;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // Awake runs inside this call, before the field copy below, so it sees default
                // field values and whatever it sets is then overwritten; Unity runs Awake on a
                // clone only after the clone's state has been copied.
                Component copy = clone.AddComponent(component.GetType());
                // Fields are copied up to Component, whose gameObject stays the clone's.
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(NonSerializedAttribute)))
                        {
                            object value = field.GetValue(component);
                            // A field that refers to an object inside the original's hierarchy
                            // still refers to the original afterwards, whereas Unity's Instantiate
                            // points such references at the matching part of the clone.
                            field.SetValue(copy, value is Array array ? array.Clone() : value);
                        }
                    }
                }
            }
            foreach (Transform child in original.transform)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>
        /// Naming RectTransform among the types gives the object a RectTransform, as UI objects have.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable runs.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Awake runs as the component is added.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // Awake runs even when this object is inactive, where Unity waits until the object
            // first becomes active.
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method, private ones too, on every behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Engine.Call(component, methodName, value);
                }
            }
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also takes a path of parent and child names
        /// joined by a slash.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly Dictionary<IEnumerator, double> coroutines = new Dictionary<IEnumerator, double>();
        [NonSerialized] internal readonly List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine resumes it when its wait is over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, double>(methodName, Time.now + time));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Positions are plain sums: a child's position is its parent's position plus its localPosition,
    /// and its rotation the sum of their Euler angles.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Vector3 forward
        {
            get
            {
                double pitch = eulerAngles.x * Math.PI / 180, yaw = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldAngles = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Adding the angles equals Unity's Rotate in self space only when the turns share an axis,
        /// such as turns about y alone.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }

        /// <summary>
        /// Moves along the parent's axes; the scripts move only along y, which a turn about y keeps.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Has none of Unity's anchor, pivot or size members; it only marks an object as a UI object.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
