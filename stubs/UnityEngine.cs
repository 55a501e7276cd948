// Stand-in for the Unity engine, which these machines lack: only the members that the scripts and
// the start call, and the engine's own work those calls rely on (frames, scenes, triggers, audio time).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction here is immediate and applies only to a GameObject, so passing a component
        /// does nothing. Unity waits until after the current frame's updates and also destroys
        /// components passed to it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g && g != null)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }

        // The copy (name, tag, collider) is active, as a prefab asset's would be.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // This stub copies only the name, tag, position and a collider's trigger flag and
            // radius. Unity clones every component, and an inactive original gives an inactive
            // copy.
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            copy.transform.position = position;
            var collider = prefab.GetComponent<Collider>();
            if (collider != null)
            {
                var copied = copy.AddComponent<Collider>();
                copied.isTrigger = collider.isTrigger;
                copied.radius = collider.radius;
            }
            return copy;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// In this stub an undefined tag gives an empty array, whereas Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.active && g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // A sphere: it overlaps another collider when their centres are closer than the two radii.
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays in unscaled time, as the engine's audio does.
    public class AudioSource : Component
    {
        public AudioClip clip;
        float startedAt = float.NaN;
        public void Play() => startedAt = Engine.clock;
        public bool isPlaying => clip != null && Engine.clock - startedAt < clip.length;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1f;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * generator.Next(16777217) / 16777216f;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// In this stub Quit only raises quitting and the program keeps running.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>The host's part: scene layouts by name, the objects alive, and the frames.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static float clock;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Drops every object, the stored prefs and the ad service's state, as a new run of the game.</summary>
        public static void Restart()
        {
            objects.ToList().ForEach(Object.Destroy);
            PlayerPrefs.values.Clear();
            Advertisements.Advertisement.initialized = false;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
            Time.timeScale = AudioListener.volume = 1f;
            clock = 0;
        }

        internal static void Load(string scene)
        {
            objects.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            scenes[scene]();
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += seconds;
            var scripts = objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            scripts.ForEach(s => Send(s, "Update"));

            var colliders = objects.Where(g => g.active).SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>(
                from trigger in colliders where trigger.isTrigger
                from other in colliders where other != trigger && Overlap(trigger, other)
                select (trigger, other));
            foreach (var (trigger, other) in now.Except(touching)) SendToScripts(trigger, "OnTriggerEnter", other);
            foreach (var (trigger, other) in touching.Except(now).Where(p => p.Item1 != null && p.Item2 != null))
                SendToScripts(trigger, "OnTriggerExit", other);
            touching = now;
        }

        static void SendToScripts(Collider trigger, string message, Collider other) =>
            trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, other));

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            float dx = p.x - q.x, dy = p.y - q.y, dz = p.z - q.z;
            return MathF.Sqrt(dx * dx + dy * dy + dz * dz) < a.radius + b.radius;
        }

        // The messages are private, so they are reached by name; an exception is printed and the frame goes on.
        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            if (script == null || !script.gameObject.active) return;
            try
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{script.GetType().Name}.{message}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Both loads happen at once in this stub, and the async one returns nothing. Unity
        /// completes LoadScene in the next frame and returns an AsyncOperation from LoadSceneAsync.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        public static void LoadSceneAsync(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
    }
}
