// Stand-in for the Unity engine: vectors, quaternions, colours, Mathf and Random. Not Unity's code.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public static float Distance(Vector2 _a, Vector2 _b)
        {
            return (_a - _b).magnitude;
        }

        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t)
        {
            return _a + (_b - _a) * Mathf.Clamp01(_t);
        }

        public static Vector2 MoveTowards(Vector2 _current, Vector2 _target, float _maxDelta)
        {
            return Vector3.MoveTowards(_current, _target, _maxDelta);
        }

        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
        public static Vector2 operator /(Vector2 _a, float _d) { return new Vector2(_a.x / _d, _a.y / _d); }
        public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0); }
        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static Vector3 Scale(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        }

        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t)
        {
            return _a + (_b - _a) * Mathf.Clamp01(_t);
        }

        // Lands exactly on the target when it is within reach.
        public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDelta)
        {
            Vector3 d = _target - _current;
            float dist = d.magnitude;
            if (dist <= _maxDelta || dist == 0)
            {
                return _target;
            }
            return _current + d / dist * _maxDelta;
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
        public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        // Degrees, applied z first, then x, then y, as Unity does.
        public static Quaternion Euler(Vector3 _euler)
        {
            return Axis(0, 1, 0, _euler.y) * Axis(1, 0, 0, _euler.x) * Axis(0, 0, 1, _euler.z);
        }

        public static Quaternion Euler(float _x, float _y, float _z)
        {
            return Euler(new Vector3(_x, _y, _z));
        }

        private static Quaternion Axis(float _x, float _y, float _z, float _degrees)
        {
            double half = _degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(_x * s, _y * s, _z * s, (float)Math.Cos(half));
        }

        public static float Dot(Quaternion _a, Quaternion _b)
        {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
        }

        public static Quaternion Inverse(Quaternion _q)
        {
            return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);
        }

        public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            float sign = Dot(_a, _b) < 0 ? -1 : 1;
            Quaternion q = new Quaternion(_a.x + (_b.x * sign - _a.x) * _t, _a.y + (_b.y * sign - _a.y) * _t,
                _a.z + (_b.z * sign - _a.z) * _t, _a.w + (_b.w * sign - _a.w) * _t);
            float m = (float)Math.Sqrt(Dot(q, q));
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Quaternion r = _q * new Quaternion(_v.x, _v.y, _v.z, 0) * Inverse(_q);
            return new Vector3(r.x, r.y, r.z);
        }

        // Equal within Unity's small tolerance, so eased rotations end.
        public static bool operator ==(Quaternion _a, Quaternion _b) { return Math.Abs(Dot(_a, _b)) > 1 - 1e-6f; }
        /// <summary>
        /// Unlike Unity's test, the one above takes the dot product's absolute value, so q and -q
        /// count as equal.
        /// </summary>
        public static bool operator !=(Quaternion _a, Quaternion _b) { return !(_a == _b); }

    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a = 1)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }

        public static Color Lerp(Color _a, Color _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
        }

        public static bool operator ==(Color _a, Color _b)
        {
            float dr = _a.r - _b.r, dg = _a.g - _b.g, db = _a.b - _b.b, da = _a.a - _b.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }

        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte _r, byte _g, byte _b, byte _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static implicit operator Color(Color32 _c)
        {
            return new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float _value, float _min, float _max)
        {
            return _value < _min ? _min : (_value > _max ? _max : _value);
        }

        public static float Clamp01(float _value)
        {
            return Clamp(_value, 0, 1);
        }

        public static float Lerp(float _a, float _b, float _t)
        {
            return _a + (_b - _a) * Clamp01(_t);
        }

        public static float MoveTowards(float _current, float _target, float _maxDelta)
        {
            if (Math.Abs(_target - _current) <= _maxDelta)
            {
                return _target;
            }
            return _current + Math.Sign(_target - _current) * _maxDelta;
        }

        public static bool Approximately(float _a, float _b)
        {
            return Math.Abs(_b - _a) < Math.Max(1e-6f * Math.Max(Math.Abs(_a), Math.Abs(_b)), float.Epsilon * 8);
        }
    }

    public static class Random
    {
        private static System.Random rnd = new System.Random();

        // The int form leaves out max, the float form takes it in.
        public static int Range(int _min, int _max)
        {
            return _max <= _min ? _min : rnd.Next(_min, _max);
        }

        public static float Range(float _min, float _max)
        {
            // NextDouble stays below 1, so _max is reached only through float rounding, unlike
            // Unity's float Range, which includes max.
            return _min + (float)rnd.NextDouble() * (_max - _min);
        }

        public static float value
        {
            // Also stays below 1, unlike Unity, where value can be 1.
            get { return (float)rnd.NextDouble(); }
        }
    }
}
