// Stand-in for the Unity engine: the members that src/ calls, and the engine's work they rest on
// (a player loop, active hierarchy, Instantiate, world positions, scene reload). Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Copies the object and its components; fields that pointed at the original point at the copy.
            var source = original as GameObject;
            // Only this object's own components are copied; other objects parented to it are not,
            // unlike Unity, which copies the whole hierarchy.
            var copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            var map = new Dictionary<object, object> { [source] = copy };
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                map[component] = clone;
                copy.components.Add(clone);
            }
            foreach (var clone in copy.components)
                foreach (var field in clone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(clone) is object value && map.TryGetValue(value, out var mapped))
                        field.SetValue(clone, mapped);
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = null;
            Engine.objects.Add(copy);
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            // The object leaves the scene at once, and its child objects stay, unlike Unity, which
            // destroys it and its children at the end of the frame.
            Engine.objects.Remove((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var type in types)
                AddComponent(type);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform)
            {
                components.Remove(transform);
                transform = (Transform)component;
            }
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));
        }
    }

    // The player loop; the host calls Frame.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour script, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();

        public static void Frame(float deltaTime)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var script in Object.FindObjectsOfType<MonoBehaviour>())
                if (!script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (var script in Object.FindObjectsOfType<MonoBehaviour>())
                if (script.started && script.gameObject.activeInHierarchy)
                    Call(script, "Update");
            foreach (var invoke in invokes.ToArray())
                if (invoke.due <= Time.time && invokes.Remove(invoke))
                {
                    if (invoke.rate > 0)
                        invokes.Add((invoke.script, invoke.method, invoke.due + invoke.rate, invoke.rate));
                    Call(invoke.script, invoke.method);
                }
        }

        private static void Call(MonoBehaviour script, string method)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.lossyScale); }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale); }
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        // Keeps the local position: src/ and the host pass false.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent = parent;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// The local position as a Vector3, with no anchors, unlike Unity's Vector2 measured from
        /// the anchor reference point.
        /// </summary>
        public Vector3 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public static Vector3 up = new Vector3(0, 1, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // The first active Camera, whatever its tag, unlike Unity, which takes an enabled
            // camera tagged MainCamera.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory for the process only and never written to disk, unlike Unity, which saves
        /// these values between runs.
        /// </summary>
        private static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float time;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log(gameObject.name + " plays from " + time + " s");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log(gameObject.name + " stops");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log(gameObject.name + " plays " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Debug.Log(gameObject.name + " animates " + name);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Action[] scenes;
        private static int? pending;

        // The host's scenes, built in code, by build index.
        public static void Register(params Action[] builds)
        {
            scenes = builds;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        // Ends the running scene and builds the new one before the next frame; statics and PlayerPrefs stay.
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Engine.objects.Clear();
            Engine.invokes.Clear();
            scenes[pending.Value]();
            pending = null;
        }
    }
}
