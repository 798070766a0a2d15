// Stand-in for the Unity engine's player: the frame loop (Frames, this stand-in's own, for the host and
// the tests), scene loading (Application), Resources, Time, Input, Debug, and the renderer, audio and
// camera parts the game's scripts call. Nothing is drawn and no sound is played: they keep state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        /// <summary>The phone's tilt, as the host sets it.</summary>
        public static Vector3 acceleration;
        /// <summary>The keys held now, as the host sets them.</summary>
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AsyncOperation
    {
    }

    public static class Application
    {
        /// <summary>The builder of each scene, registered by the host.</summary>
        public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        public static string loadedLevelName;
        static string next;

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>At the end of the frame the objects DontDestroyOnLoad does not keep go, and the scene is built.</summary>
        public static void LoadLevel(string name) => next = name;

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new AsyncOperation();
        }

        internal static void LoadNext()
        {
            if (next == null)
            {
                return;
            }
            loadedLevelName = next;
            next = null;
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                Frames.Remove(root);
            }
            sceneBuilders[loadedLevelName]();
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> table = new Dictionary<string, Object>();

        public static Object Load(string path) => table.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>Puts a placeholder into the table; an object leaves the scene, as a prefab.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                Frames.Remove(go);
            }
            table[path] = asset;
        }
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class Camera : Component
    {
        /// <summary>The camera of the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.all.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();
    }

    /// <summary>The frame loop, run by the host and the tests.</summary>
    public static class Frames
    {
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// One frame: Start once on each behaviour before its first Update, then Update, the coroutines,
        /// the collisions and OnGUI, then the end of the frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            behaviours.ForEach(b => Send(b, "Update"));
            foreach ((MonoBehaviour owner, IEnumerator routine) c in coroutines.ToList())
            {
                if (!GameObject.all.Contains(c.owner.gameObject) || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            Physics.SendCollisions();
            behaviours.ForEach(b => Send(b, "OnGUI"));
            Input.heldBefore = new HashSet<KeyCode>(Input.held);
            End();
        }

        /// <summary>The end of the frame: carries out the destroys and the scene load.</summary>
        public static void End()
        {
            foreach (GameObject go in destroyed)
            {
                go.transform.parentT?.children.Remove(go.transform);
                Remove(go);
            }
            destroyed.Clear();
            Application.LoadNext();
        }

        internal static void Remove(GameObject go)
        {
            GameObject.all.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, args);
            }
        }

        // As Unity does, a message goes to the method of that name, private or not, and an exception
        // it throws is printed and the frame goes on.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
