// Stand-in for the Unity engine: the frame loop, life cycle, coroutines, Instantiate and Destroy, and the
// small host-facing part that a start or a test drives (frames, input, prefabs, scenes). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<string> drawing = new List<string>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>What GUI.Label drew in the last frame.</summary>
        public static List<string> guiLabels = new List<string>();

        /// <summary>Clears the scene, the prefabs, the scenes, the clock and the input.</summary>
        public static void Reset()
        {
            ClearScene();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            resources.Clear();
            scenes.Clear();
            guiLabels.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Clear();
        }

        /// <summary>Makes a prefab root, not in the scene, and registers it with Resources under the path.</summary>
        public static GameObject Prefab(string _path)
        {
            GameObject go = new GameObject(_path.Substring(_path.LastIndexOf('/') + 1));
            go.prefab = true;
            resources[_path] = go;
            return go;
        }

        public static void RegisterScene(string _name, Action _build)
        {
            scenes[_name] = _build;
        }

        public static void PressMouse(Vector2 _screenPoint)
        {
            Input.mousePosition = _screenPoint;
            Input.mouseDown = true;
        }

        public static void PressKey(KeyCode _key)
        {
            Input.key = _key;
        }

        /// <summary>Runs frames of 1/60 s for the given time.</summary>
        public static void Run(float _seconds)
        {
            for (int i = (int)Math.Round(_seconds * 60); i > 0; i--)
            {
                Frame(1 / 60f);
            }
        }

        public static void Frame(float _deltaTime)
        {
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && Alive(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // Physics moves once per frame by the frame's own delta, and FixedUpdate is never
            // called; Unity steps physics and calls FixedUpdate at Time.fixedDeltaTime intervals,
            // zero or more times a frame.
            foreach (Rigidbody2D body in FindAll<Rigidbody2D>())
            {
                body.Step(_deltaTime);
            }
            CallAll("Update");
            RunCoroutines(false);
            CallAll("LateUpdate");
            drawing.Clear();
            // OnGUI runs once per frame here; Unity calls it at least twice a frame, once per GUI
            // event such as layout and repaint.
            CallAll("OnGUI");
            guiLabels = new List<string>(drawing);
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time + 1e-4f)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.Clear();
        }

        internal static void Label(string _text)
        {
            drawing.Add(_text);
        }

        internal static void LoadScene(string _name)
        {
            // The old scene goes and the new one is built at once, inside the caller's frame;
            // Unity's LoadScene finishes loading in the next frame.
            ClearScene();
            scenes[_name]();
        }

        private static void ClearScene()
        {
            foreach (GameObject go in SceneObjects(true))
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
        }

        /// <summary>The live objects of the scene; inactive ones only when asked.</summary>
        internal static List<GameObject> SceneObjects(bool _includeInactive)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (go && go.inScene && (_includeInactive || go.activeInHierarchy))
                {
                    result.Add(go);
                }
            }
            return result;
        }

        /// <summary>FindObjectsOfType, less the disabled behaviours.</summary>
        internal static List<T> FindAll<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (T c in Object.FindObjectsOfType<T>())
            {
                if (!(c is Behaviour) || ((Behaviour)(Component)c).enabled)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in FindAll<MonoBehaviour>())
            {
                if (mb.awoken)
                {
                    result.Add(mb);
                }
            }
            return result;
        }

        private static bool Alive(MonoBehaviour _mb)
        {
            return _mb && _mb.enabled && _mb.go.activeInHierarchy;
        }

        private static void CallAll(string _method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Alive(mb))
                {
                    Call(mb, _method);
                }
            }
        }

        private static void Call(MonoBehaviour _mb, string _method)
        {
            string key = _mb.GetType().FullName + "." + _method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = _mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m != null)
            {
                try
                {
                    m.Invoke(_mb, null);
                }
                catch (TargetInvocationException e)
                {
                    LogException(e.InnerException);
                }
            }
        }

        // Printed as Unity's console prints it; the frame goes on.
        internal static void LogException(Exception _e)
        {
            Console.WriteLine(_e.GetType().Name + ": " + _e.Message + Environment.NewLine + _e.StackTrace);
        }

        // Awake and OnEnable, as for a component that comes to life in an active object of the scene.
        internal static void Wake(MonoBehaviour _mb)
        {
            if (_mb == null)
            {
                return;
            }
            if (!_mb.awoken)
            {
                _mb.awoken = true;
                Call(_mb, "Awake");
            }
            if (_mb.enabled && _mb.go.activeInHierarchy)
            {
                Call(_mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject _go, bool _active)
        {
            foreach (GameObject go in _go.transform.Tree())
            {
                if (go.activeInHierarchy != _active)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null)
                    {
                        continue;
                    }
                    if (_active)
                    {
                        Wake(mb);
                    }
                    else if (mb.awoken)
                    {
                        StopCoroutines(mb, null);
                        if (mb.enabled)
                        {
                            Call(mb, "OnDisable");
                        }
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object _obj, float _delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(_obj, Time.time + _delay));
        }

        private static void DestroyNow(Object _obj)
        {
            if (!_obj)
            {
                return;
            }
            // Tested once, before anything is marked: a destroyed object equals null.
            GameObject go = _obj as GameObject;
            bool whole = !ReferenceEquals(go, null);
            Component comp = _obj as Component;
            List<Component> dying = new List<Component>();
            if (whole)
            {
                foreach (GameObject g in go.transform.Tree())
                {
                    dying.AddRange(g.components);
                }
            }
            else if (comp != null)
            {
                dying.Add(comp);
            }
            foreach (Component c in dying)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && c.go.inScene)
                {
                    StopCoroutines(mb, null);
                    if (Alive(mb))
                    {
                        Call(mb, "OnDisable");
                    }
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Component c in dying)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
                if (whole)
                {
                    c.go.destroyed = true;
                    objects.Remove(c.go);
                }
            }
            if (whole && go.transform.parent_ != null)
            {
                go.transform.parent_.children.Remove(go.transform);
            }
            _obj.destroyed = true;
        }

        internal static Object Clone(Object _original)
        {
            Component comp = _original as Component;
            GameObject source = comp != null ? comp.gameObject : (GameObject)_original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    // Only public instance fields are copied, and values that are not Unity
                    // objects, lists or arrays are shared by reference; Unity also copies private
                    // fields marked SerializeField, skips NonSerialized ones and copies
                    // serializable classes by value.
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            foreach (GameObject go in copy.transform.Tree())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Wake(c as MonoBehaviour);
                    }
                }
            }
            return map[_original];
        }

        private static GameObject CopyTree(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
        {
            GameObject go = new GameObject(_source.name);
            go.activeSelf_ = _source.activeSelf_;
            _map[_source] = go;
            foreach (Component c in _source.components)
            {
                Component nc = c == _source.transform && !(c is RectTransform) ? go.transform : (Component)Activator.CreateInstance(c.GetType());
                if (nc != go.transform)
                {
                    go.Attach(nc);
                }
                _map[c] = nc;
            }
            Transform tr = go.transform;
            tr.localPosition_ = _source.transform.localPosition_;
            tr.localRotation_ = _source.transform.localRotation_;
            tr.localScale_ = _source.transform.localScale_;
            tr.parent_ = _parent;
            if (_parent != null)
            {
                _parent.children.Add(tr);
            }
            foreach (Transform child in _source.transform.children)
            {
                CopyTree(child.gameObject, tr, _map);
            }
            return go;
        }

        // References into the copied hierarchy point at the copy; lists and arrays are fresh.
        private static object Remap(object _value, Dictionary<Object, Object> _map)
        {
            Object o = _value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null))
            {
                return _map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = _value as Array;
            if (array != null)
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Remap(array.GetValue(i), _map), i);
                }
                return array;
            }
            IList list = _value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, _map));
                }
                return copy;
            }
            return _value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            Coroutine c = new Coroutine();
            c.owner = _owner;
            c.routine = _routine;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Stops the coroutines of an owner, or the one that drives a routine.</summary>
        internal static void StopCoroutines(MonoBehaviour _owner, IEnumerator _routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if ((_owner != null && c.owner == _owner) || (_routine != null && c.routine == _routine))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        private static void Step(Coroutine _c)
        {
            bool more;
            try
            {
                more = _c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || _c.done)
            {
                _c.done = true;
                coroutines.Remove(_c);
                return;
            }
            _c.wait = _c.routine.Current;
            _c.frame = Time.frameCount + 1;
            WaitForSeconds ws = _c.wait as WaitForSeconds;
            if (ws != null)
            {
                _c.until = Time.time + ws.seconds;
            }
        }

        private static void RunCoroutines(bool _endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.wait is WaitForEndOfFrame) == _endOfFrame && (_endOfFrame || Ready(c)))
                {
                    Step(c);
                }
            }
        }

        private static bool Ready(Coroutine _c)
        {
            if (_c.wait is WaitForSeconds)
            {
                return Time.time >= _c.until - 1e-4f;
            }
            Coroutine inner = _c.wait as Coroutine;
            if (inner != null)
            {
                return inner.done;
            }
            WWW www = _c.wait as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            return Time.frameCount >= _c.frame;
        }
    }
}
