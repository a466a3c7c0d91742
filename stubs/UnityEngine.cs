// A plain stand-in for the Unity engine, which can't be had here: only the members that AdsManager
// calls and that the engine's part (the example and the tests) needs. There are no scenes and no
// frames; messages are sent by whoever plays the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static readonly List<MonoBehaviour> liveComponents = new List<MonoBehaviour>();

        internal bool dontDestroyOnLoad;

        /// <summary>
        /// The first live component of the type, or null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            return liveComponents.Find(component => type.IsInstanceOfType(component));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.dontDestroyOnLoad = true;
        }

        /// <summary>
        /// Destroys a game object: its components are no longer found nor sent messages.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            liveComponents.RemoveAll(component => component.gameObject == gameObject);
        }

        internal static void Add(MonoBehaviour component)
        {
            liveComponents.Add(component);
        }

        internal static List<MonoBehaviour> ComponentsOf(GameObject gameObject)
        {
            return liveComponents.FindAll(component => component.gameObject == gameObject);
        }
    }

    public class GameObject : Object
    {
        public string name;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each of this object's components.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in ComponentsOf(this))
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(component, null);
                }
            }
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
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

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is exclusive.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
