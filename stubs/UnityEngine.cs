// Stand-in for the Unity engine (UnityEngine): only the types and members that the game's scripts and
// the frame loop (Engine.cs) need. Plain values: no physics, rendering or sound.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
    }

    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);

        // Unlike Math.Sign, zero counts as positive.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }

    public class Object
    {
        public string name;

        public static void Destroy(GameObject obj) => obj.destroyed = true;

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.all.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // In this stub the copy is active even when the original is not, and children are not
            // copied, unlike Unity, which keeps the original's active state and copies its
            // children.
            var copy = new GameObject(original.name) { tag = original.tag };
            foreach (var component in original.components.Skip(1))
            {
                copy.Attach(component.Clone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool kept;
        internal bool active = true;

        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Attach(new Transform());
            foreach (var type in components)
            {
                Attach((Component)Activator.CreateInstance(type));
            }
            all.Add(this);
        }

        public Transform transform { get; }

        // Destroy and DontDestroyOnLoad reach the children through their parent.
        internal bool Dead => destroyed || transform.parent != null && transform.parent.gameObject.Dead;

        internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => active = value;

        /// <summary>
        /// In this stub a method that no script has is skipped silently, unlike Unity, whose
        /// SendMessage by default logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(methodName, value);
            }
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.stage = 0;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        // 0 before Awake, 1 before Start, 2 once started.
        internal int stage;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal void Call(string methodName, params object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args.Take(method.GetParameters().Length).ToArray(), null);
        }
    }

    public class WaitForSecondsRealtime
    {
        public WaitForSecondsRealtime(float time) => waitTime = time;

        public float waitTime { get; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        // Set by the host: the layers this collider is in contact with.
        public int touchingLayers;

        public bool IsTouchingLayers(int layerMask) => (touchingLayers & layerMask) != 0;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
    }

    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string>();

        /// <summary>
        /// In this stub each new name takes the next bit in first-use order, so any name counts as
        /// a layer, unlike Unity, which ignores names not set up as layers.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames)
            {
                if (!layers.Contains(layerName))
                {
                    layers.Add(layerName);
                }
                mask |= 1 << layers.IndexOf(layerName);
            }
            return mask;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // No sound device here.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// In this stub this is the first active camera whatever its tag, unlike Unity, which looks
        /// for one tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }
}
