// Stand-in for the Unity engine: objects, game objects, components and transforms. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string name_;
        internal bool destroyed;

        public virtual string name
        {
            get { return name_; }
            set { name_ = value; }
        }

        // Unity's "fake null": a destroyed object equals null.
        public static implicit operator bool(Object _o)
        {
            return !ReferenceEquals(_o, null) && !_o.destroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            if (!_a || !_b)
            {
                return !_a && !_b;
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public static void Destroy(Object _obj, float _t = 0)
        {
            StandIn.ScheduleDestroy(_obj, _t);
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            return (T)StandIn.Clone(_original);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            T copy = Instantiate(_original);
            GameObject go = copy as GameObject;
            Transform tr = go != null ? go.transform : ((Component)(Object)copy).transform;
            tr.position = _position;
            tr.rotation = _rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            // Only components are scanned, so asking for GameObject gives an empty array here,
            // while Unity returns the active game objects.
            foreach (GameObject go in StandIn.SceneObjects(false))
            {
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        result.Add((T)(Object)c);
                    }
                }
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool prefab;
        private Transform transform_;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name)
        {
            name = _name;
            transform_ = new Transform();
            Attach(transform_);
            StandIn.objects.Add(this);
        }

        public Transform transform
        {
            get { return transform_; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelf_; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf_ && (transform_.parent == null || transform_.parent.gameObject.activeInHierarchy); }
        }

        // A prefab and its children are not in the scene: they get no callbacks and Find does not see them.
        internal bool inScene
        {
            get { return !transform_.root.gameObject.prefab; }
        }

        internal void Attach(Component _c)
        {
            _c.go = this;
            if (_c is Transform && transform_ != null && transform_ != _c)
            {
                // RectTransform replaces the plain Transform and takes over its place in the hierarchy.
                Transform tr = (Transform)_c;
                tr.CopyPlace(transform_);
                components[components.IndexOf(transform_)] = tr;
                transform_ = tr;
                return;
            }
            components.Add(_c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in transform_.Tree())
            {
                if (!_includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        result.Add((T)(object)c);
                    }
                }
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (inScene && activeInHierarchy)
            {
                StandIn.Wake(c as MonoBehaviour);
            }
            return c;
        }

        public void SetActive(bool _value)
        {
            if (_value == activeSelf_)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf_ = _value;
            if (inScene && was != activeInHierarchy)
            {
                StandIn.ActiveChanged(this, activeInHierarchy);
            }
        }

        public static GameObject Find(string _name)
        {
            foreach (GameObject go in StandIn.SceneObjects(false))
            {
                // The whole name is compared, so a name containing '/' never matches a path down
                // the hierarchy as it does in Unity's Find.
                if (go.name == _name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(_includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: turning it off or on calls neither OnDisable nor OnEnable, which Unity's
        /// enabled property does for a behaviour on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            return StandIn.StartCoroutine(this, _routine);
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            // The null owner makes this stop the coroutine that drives the routine whichever
            // behaviour started it; Unity's StopCoroutine only stops coroutines of this behaviour.
            StandIn.StopCoroutines(null, _routine);
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition_;
        internal Quaternion localRotation_ = Quaternion.identity;
        internal Vector3 localScale_ = Vector3.one;
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();

        public Quaternion localRotation
        {
            get { return localRotation_; }
            set { localRotation_ = value; }
        }

        public Vector3 localScale
        {
            get { return localScale_; }
            set { localScale_ = value; }
        }

        public Vector3 lossyScale
        {
            get { return parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_); }
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
            set { localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
            set { localRotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parent_; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                if (parent_ != null)
                {
                    parent_.children.Remove(this);
                }
                parent_ = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = pos;
                rotation = rot;
            }
        }

        public Transform root
        {
            get { return parent_ == null ? this : parent_.root; }
        }

        public Vector3 TransformPoint(Vector3 _p)
        {
            return position + rotation * Vector3.Scale(lossyScale, _p);
        }

        public Vector3 InverseTransformPoint(Vector3 _p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (_p - position);
            Vector3 s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        internal void CopyPlace(Transform _from)
        {
            localPosition_ = _from.localPosition_;
            localRotation_ = _from.localRotation_;
            localScale_ = _from.localScale_;
            parent_ = _from.parent_;
            if (parent_ != null)
            {
                parent_.children[parent_.children.IndexOf(_from)] = this;
            }
            children = _from.children;
            foreach (Transform child in children)
            {
                child.parent_ = this;
            }
        }

        // This object and all below it, parents first.
        internal List<GameObject> Tree()
        {
            List<GameObject> result = new List<GameObject>();
            result.Add(gameObject);
            foreach (Transform child in children.ToArray())
            {
                result.AddRange(child.Tree());
            }
            return result;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string _header)
        {
        }
    }
}
