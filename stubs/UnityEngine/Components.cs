// Stand-in for the Unity engine: camera, renderers, animator, 2D physics, audio and canvas. Not Unity's code;
// nothing is drawn or heard: each keeps the state that the project reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                // No tag is checked, and the first camera in the list counts, unlike Unity, where
                // Camera.main only gives a camera tagged MainCamera.
                List<Camera> all = StandIn.FindAll<Camera>();
                return all.Count > 0 ? all[0] : null;
            }
        }

        private Vector2 HalfSize()
        {
            return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _p)
        {
            Vector2 half = HalfSize();
            Vector3 c = transform.position;
            return new Vector3(c.x + (_p.x / Screen.width * 2 - 1) * half.x, c.y + (_p.y / Screen.height * 2 - 1) * half.y, c.z + _p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 _p)
        {
            Vector2 half = HalfSize();
            Vector3 c = transform.position;
            return new Vector3(((_p.x - c.x) / half.x + 1) / 2 * Screen.width, ((_p.y - c.y) / half.y + 1) / 2 * Screen.height, _p.z - c.z);
        }

        // The renderer is not rebuilt: the target is filled with the background colour.
        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.Fill(backgroundColor);
            }
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private string state = "";

        public void SetFloat(string _name, float _value)
        {
            floats[_name] = _value;
        }

        public float GetFloat(string _name)
        {
            float value;
            floats.TryGetValue(_name, out value);
            return value;
        }

        public void Play(string _stateName)
        {
            state = _stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        private string state;

        internal AnimatorStateInfo(string _state)
        {
            state = _state;
        }

        public bool IsName(string _name)
        {
            return state == _name;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool OverlapPoint(Vector2 _p)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override bool OverlapPoint(Vector2 _p)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = transform.TransformPoint(offset);
            // The box stays aligned with the world axes and only its offset turns with the object,
            // unlike Unity, where the whole box rotates with its transform.
            return Math.Abs(_p.x - center.x) <= size.x * Math.Abs(scale.x) / 2 && Math.Abs(_p.y - center.y) <= size.y * Math.Abs(scale.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public static class Physics2D
    {
        // A ray with no direction is a point test against the enabled colliders of active objects.
        public static RaycastHit2D[] RaycastAll(Vector2 _origin, Vector2 _direction)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in StandIn.FindAll<Collider2D>())
            {
                if (c.OverlapPoint(_origin))
                {
                    RaycastHit2D hit = new RaycastHit2D();
                    hit.collider = c;
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 _origin, Vector2 _direction)
        {
            RaycastHit2D[] hits = RaycastAll(_origin, _direction);
            // Returns the first hit in the list, not the nearest along the ray as in Unity.
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }
    }

    /// <summary>Mass 1: an impulse adds to velocity, torque to angular velocity; gravity pulls each frame.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public void AddForce(Vector2 _force, ForceMode2D _mode = ForceMode2D.Force)
        {
            velocity = velocity + (_mode == ForceMode2D.Impulse ? _force : _force * Time.deltaTime);
        }

        public void AddTorque(float _torque, ForceMode2D _mode = ForceMode2D.Force)
        {
            angularVelocity += _mode == ForceMode2D.Impulse ? _torque : _torque * Time.deltaTime;
        }

        internal void Step(float _dt)
        {
            velocity.y -= 9.81f * _dt;
            transform.position = transform.position + (Vector3)(velocity * _dt);
            transform.rotation = transform.rotation * Quaternion.Euler(0, 0, angularVelocity * _dt);
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = _name;
            clip.length = (float)_lengthSamples / _frequency;
            return clip;
        }
    }

    /// <summary>Plays on the stand-in's clock: it plays until the clip's length has passed or Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private bool playing;
        private float startTime;

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool isPlaying
        {
            get { return playing && clip != null && Time.time - startTime < clip.length; }
        }
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}
