// A stand-in for the Unity engine, which no registry serves: only the members that the game's
// scripts call, and the engine's part that the example and the tests play (frames, input, scenes).
// No physics, drawing, sound or animation controller.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new();
        readonly List<Component> components = new();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public static GameObject Find(string name) => scene.Find(o => o.activeInHierarchy && o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unity calls Awake and OnEnable as a script is added and adds the components named by
        /// RequireComponent. This stub does none of that: scripts get only Start and Update from
        /// Engine.Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Delivers animation events and OnTriggerEnter.
        public void SendMessage(string methodName, object value = null)
        {
            // Unity's SendMessage logs an error when no script has the method. Here a missing
            // method is skipped silently.
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return default;
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new();
        Transform parentTransform;

        /// <summary>
        /// Unity gives eulerAngles back from a rotation, kept between 0 and 360. This stub returns
        /// whatever was stored, including negative values.
        /// </summary>
        public Vector3 eulerAngles { get; set; }
        public int childCount => children.Count;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<(MonoBehaviour target, string method, float due)> invokes = new();
        internal bool started;

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.timeSinceLevelLoad + time));

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public static class Engine
    {
        // One frame: playing sounds move on, Start once before a script's first Update, Update, then each Invoke that falls due.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            foreach (GameObject o in GameObject.scene)
                o.GetComponent<AudioSource>()?.Advance(deltaTime);
            List<MonoBehaviour> running = GameObject.scene.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.behaviours).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in running.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in running)
                behaviour.Call("Update");
            foreach (var call in MonoBehaviour.invokes.Where(i => i.due <= Time.timeSinceLevelLoad).ToList())
            {
                MonoBehaviour.invokes.Remove(call);
                call.target.Call(call.method);
            }
            Input.keys.Clear();
            Input.buttons.Clear();
        }
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color white => new Color(1, 1, 1);

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public class Sprite : Object;

    public class Collider : Component;

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged "MainCamera". This stub takes the
        /// first camera on any active object, tag or not.
        /// </summary>
        public static Camera main => GameObject.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        // Playback position in seconds: Play starts the clip over, each frame moves it on.
        public float time { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        internal void Advance(float deltaTime) => time += isPlaying ? deltaTime : 0;

        public void Stop() => isPlaying = false;
    }

    // No controller moves between states: Play sets the state.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new();
        string state;

        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The layer index is ignored, since this stub keeps one state for all layers.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        public void SetTrigger(string name) => parameters[name] = 1;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// A parameter that was never set reads as 0. Unlike Unity, no warning is logged.
        /// </summary>
        public float GetFloat(string name) => parameters.GetValueOrDefault(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => (int)GetFloat(name);
    }

    public struct AnimatorStateInfo(string state)
    {
        public bool IsName(string name) => name == state;
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public enum KeyCode { Space, Escape }

    // Press and Click hold a key or button down for the next frame.
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new();
        internal static HashSet<int> buttons = new();

        public static void Press(KeyCode key) => keys.Add(key);
        public static void Click(int button) => buttons.Add(button);

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => System.Math.Clamp(value, 0, 1);
        public static float Sin(float f) => System.MathF.Sin(f);
    }

    public static class Debug
    {
        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; }
    }

    public static class Application
    {
        public static bool hasQuit { get; private set; }

        /// <summary>
        /// Unity shuts the player down here and ignores the call in the editor. This stub only sets
        /// the flag that the example checks.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

#pragma warning disable CS9113 // the attributes only mark the scripts' fields and classes
    public class SerializeField : System.Attribute;
    public class RangeAttribute(float min, float max) : System.Attribute;
    public class HeaderAttribute(string header) : System.Attribute;
    public class SpaceAttribute(float height) : System.Attribute;
    public class RequireComponent(System.Type requiredComponent) : System.Attribute;
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount { get; set; }
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        System.Action calls;

        public void AddListener(System.Action call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene { get; private set; }

        // Drops the objects of the scene before, as the engine does.
        public static void LoadScene(string sceneName)
        {
            // Unity finishes a load later and builds the new scene's objects. Here the old objects
            // go at once and none are made, so callers build the room themselves.
            GameObject.scene.Clear();
            MonoBehaviour.invokes.Clear();
            Time.timeSinceLevelLoad = 0;
            loadedScene = sceneName;
        }
    }
}
