// Stand-in for the Unity engine: only what the game's scripts call, plus what the program that
// builds the scenes needs to create objects, run frames and load scenes. It renders nothing and
// plays no sound; PlayOneShot prints the clip's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Components of that type on active objects, in an array of that very type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wait;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The scene's objects, their coroutines and the frame loop.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs one frame of that many seconds, scaled by Time.timeScale.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            var waiting = coroutines.ToList();
            var behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
            // Unlike Unity, no Awake, OnEnable, FixedUpdate or LateUpdate is ever called here.
            // Each frame only runs Start once on newly found enabled scripts of active objects,
            // then Update.
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours)
            {
                b.Call("Update");
            }
            // Coroutines keep stepping after their object is deactivated, which would stop them in
            // Unity; only a scene load drops them here. A yielded nested IEnumerator just waits
            // one frame instead of running as a nested coroutine as Unity does.
            foreach (var c in waiting.Where(coroutines.Contains))
            {
                if ((c.wait -= Time.deltaTime) <= 1e-4f)
                {
                    Step(c);
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            if (c.routine.MoveNext())
            {
                c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
            }
            else
            {
                coroutines.Remove(c);
            }
        }

        internal static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled)
            {
                Debug.Log("sound: " + clip.name);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Saved ints, kept in memory for the run; an unset key reads the default given, or 0.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory for the run, unlike Unity, which saves PlayerPrefs to
        /// disk.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The name of the scene last asked for.</summary>
        public static string loaded;
        /// <summary>Set by the program that builds the scenes; called with the name after the old scene is dropped.</summary>
        public static Action<string> onLoad;

        public static void LoadScene(string name)
        {
            // The load happens at once, in the middle of the call, while Unity finishes LoadScene
            // in the next frame. Every object is dropped, with no DontDestroyOnLoad.
            Engine.Clear();
            loaded = name;
            onLoad?.Invoke(name);
        }
    }
}
