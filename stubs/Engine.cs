// A plain stand-in for the Unity engine (UnityEngine): objects, components, transforms, the frame
// loop and coroutines, with only the members the game calls. No physics and no rendering. Host is
// not Unity's: it is what the host program calls to run frames, feed contacts and build scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public enum Space
    {
        World,
        Self
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Host.Send(this, methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This returns nothing, where Unity's StartCoroutine returns a Coroutine. As in Unity, the
        /// first step runs at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(routine, this);
        }

        public void StopAllCoroutines()
        {
            Host.Stop(this);
        }
    }

    /// <summary>
    /// Keeps the world position and rotation; children follow their parent's moves and turns.
    /// </summary>
    public class Transform : Component
    {
        Vector3 worldPosition;
        Vector3 worldRotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// This is a plain field that children do not inherit, while in Unity a parent's scale also
        /// scales its children.
        /// </summary>
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                foreach (Transform child in children)
                {
                    child.position += value - worldPosition;
                }
                worldPosition = value;
            }
        }

        public Vector3 eulerAngles
        {
            get { return worldRotation; }
            // Only the change in z turns the children, and only z is wrapped into 0 to 360.
            // Unity's setter turns children by the whole rotation, and its getter gives every
            // angle normalized.
            set
            {
                foreach (Transform child in children)
                {
                    child.RotateAround(worldPosition, Vector3.forward, value.z - worldRotation.z);
                }
                worldRotation = new Vector3(value.x, value.y, (value.z % 360f + 360f) % 360f);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// relativeTo is ignored: the angles are always added to the world eulerAngles, whereas
        /// Unity turns about the object's own axes for Space.Self.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            eulerAngles += eulers;
        }

        /// <summary>
        /// Only axis.z is used, so the turn is always about the z axis through point, scaled by
        /// axis.z. Unity's RotateAround turns about any axis.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float turn = angle * axis.z;
            float radians = turn * Mathf.Deg2Rad;
            Vector3 offset = worldPosition - point;
            position = point + new Vector3(offset.x * Mathf.Cos(radians) - offset.y * Mathf.Sin(radians), offset.x * Mathf.Sin(radians) + offset.y * Mathf.Cos(radians), offset.z);
            eulerAngles += new Vector3(0f, 0f, turn);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Host.Step treats this like any yield other than WaitForSeconds: the routine resumes with the
    /// due coroutines of the next frame. Unity resumes it at the end of the current frame.
    /// </summary>
    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// Not Unity's: the host's calls. Each frame the physics contacts send their Stay messages,
    /// pending Starts run, then every Update, then the coroutines that are due, and a scene asked
    /// for with SceneManager.LoadScene is loaded at the end of the frame.
    /// </summary>
    public static class Host
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static Action<string> BuildScene;
        public static string Scene;
        internal static string pendingScene;
        static int frameCount;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(IEnumerator routine, MonoBehaviour owner, int frame, float wakeTime)> routines = new List<(IEnumerator, MonoBehaviour, int, float)>();
        static readonly List<(GameObject, GameObject)> contacts = new List<(GameObject, GameObject)>();

        public static void Load(string scene)
        {
            Objects.Clear();
            started.Clear();
            routines.Clear();
            contacts.Clear();
            pendingScene = null;
            Scene = scene;
            BuildScene(scene);
        }

        /// <summary>
        /// Runs one frame; input holds the buttons pressed in it and axes as "Name=value".
        /// </summary>
        public static void Frame(params string[] input)
        {
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            Input.Set(input);
            foreach ((GameObject a, GameObject b) in contacts.ToArray())
            {
                Contact(a, b, "Stay");
            }
            MonoBehaviour[] behaviours = Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled && started.Add(b)).ToArray())
            {
                Call(behaviour, "Start", null);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => started.Contains(b)))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update", null);
                }
            }
            var due = routines.Where(r => r.frame < frameCount && Time.time >= r.wakeTime - 0.0001f).ToList();
            routines.RemoveAll(due.Contains);
            due.ForEach(r => Step(r.routine, r.owner));
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        /// <summary>
        /// Sets serialized fields as the inspector does: name, value, name, value...
        /// </summary>
        public static T Set<T>(T target, params object[] fieldsAndValues)
        {
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                FieldInfo field = target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(target, fieldsAndValues[i + 1]);
            }
            return target;
        }

        /// <summary>
        /// A physics contact between a and b starts: trigger messages if either collider is a
        /// trigger, else collision messages, to both, and Stay every frame until Leave.
        /// </summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Contact(a, b, "Enter");
            contacts.Add((a, b));
        }

        public static void Leave(GameObject a, GameObject b)
        {
            Contact(a, b, "Exit");
            contacts.Remove((a, b));
        }

        static void Contact(GameObject a, GameObject b, string phase)
        {
            Collider2D colliderA = a.GetComponent<Collider2D>();
            Collider2D colliderB = b.GetComponent<Collider2D>();
            if (colliderA.isTrigger || colliderB.isTrigger)
            {
                Send(a, "OnTrigger" + phase + "2D", colliderB);
                Send(b, "OnTrigger" + phase + "2D", colliderA);
            }
            else
            {
                Send(a, "OnCollision" + phase + "2D", new Collision2D(b));
                Send(b, "OnCollision" + phase + "2D", new Collision2D(a));
            }
        }

        internal static bool Send(GameObject target, string methodName, object value)
        {
            bool received = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                received |= Call(component, methodName, value);
            }
            return received;
        }

        static bool Call(Component target, string methodName, object value)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
                Guard(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null));
            }
            return method != null;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        internal static void Step(IEnumerator routine, MonoBehaviour owner)
        {
            bool running = false;
            Guard(() => running = routine.MoveNext());
            if (running)
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((routine, owner, frameCount, wait == null ? 0f : Time.time + wait.seconds));
            }
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
