// Stand-in for the Unity engine: time, input, screen, application, resources, scenes, GUI and log. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }

    public enum KeyCode
    {
        None = 0,
        K = 107,
        L = 108,
        Q = 113
    }

    /// <summary>The host presses the mouse or a key for one frame (StandIn.PressMouse, PressKey).</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool mouseDown;
        internal static KeyCode key;

        public static bool GetMouseButtonDown(int _button)
        {
            return _button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            return _key != KeyCode.None && key == _key;
        }

        public static bool GetKeyDown(string _name)
        {
            return key != KeyCode.None && string.Equals(key.ToString(), _name, StringComparison.OrdinalIgnoreCase);
        }

        internal static void Clear()
        {
            mouseDown = false;
            key = KeyCode.None;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 480 by 800 unless changed, unlike Unity, where these report the real window or
        /// display size.
        /// </summary>
        public static int width = 480;
        public static int height = 800;
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Ukrainian,
        German,
        French,
        Spanish,
        Italian,
        Portuguese,
        Chinese,
        Japanese,
        Korean
    }

    public static class Application
    {
        /// <summary>A folder on this machine, made on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The current culture's language; English when it has none of the list.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string name = CultureInfo.CurrentUICulture.IsNeutralCulture || CultureInfo.CurrentUICulture.Parent == CultureInfo.InvariantCulture
                    ? CultureInfo.CurrentUICulture.EnglishName : CultureInfo.CurrentUICulture.Parent.EnglishName;
                return Enum.TryParse(name, out lang) ? lang : SystemLanguage.English;
            }
        }

        public static void LoadLevel(string _name)
        {
            SceneManagement.SceneManager.LoadScene(_name);
        }
    }

    public static class Resources
    {
        public static Object Load(string _path)
        {
            Object o;
            StandIn.resources.TryGetValue(_path, out o);
            return o;
        }

        public static T Load<T>(string _path) where T : Object
        {
            return As<T>(Load(_path));
        }

        /// <summary>Everything registered under the folder, in the order of the paths.</summary>
        public static T[] LoadAll<T>(string _path) where T : Object
        {
            List<string> paths = new List<string>(StandIn.resources.Keys);
            paths.Sort(StringComparer.Ordinal);
            List<T> result = new List<T>();
            foreach (string p in paths)
            {
                T item = p.StartsWith(_path + "/") ? As<T>(StandIn.resources[p]) : null;
                if (item != null)
                {
                    result.Add(item);
                }
            }
            return result.ToArray();
        }

        /// <summary>All live objects of the type: inactive ones and prefabs included.</summary>
        public static Object[] FindObjectsOfTypeAll(Type _type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in StandIn.objects)
            {
                if (_type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (_type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result.ToArray();
        }

        private static T As<T>(Object _o) where T : Object
        {
            GameObject go = _o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return go.GetComponent<T>();
            }
            return _o as T;
        }
    }

    public static class GUI
    {
        public static void Label(Rect _position, string _text)
        {
            // Nothing is drawn and the position is ignored: only the text is recorded with
            // StandIn, unlike Unity, which draws the label.
            StandIn.Label(_text);
        }
    }

    /// <summary>Editor-only drawing: a player never calls it.</summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 _from, Vector3 _to)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Destroys the current scene's objects and builds the scene the host registered.</summary>
        public static void LoadScene(string _name)
        {
            StandIn.LoadScene(_name);
        }
    }
}
