// Stand-in for the engine's math types (Random, Rect, Resolution, AnimationCurve, LayerMask).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();
        private static readonly object gate = new object();

        public static void InitState(int seed) { lock (gate) rng = new System.Random(seed); }

        // Uniform in [0, 1], both ends included.
        public static float value { get { lock (gate) return (float)(rng.Next(0x1000001) / (double)0x1000000); } }

        public static float Range(float min, float max) => min + (max - min) * value;

        public static Quaternion rotation
        {
            get
            {
                float u1 = value, u2 = value * 2f * MathF.PI, u3 = value * 2f * MathF.PI;
                float a = MathF.Sqrt(1f - u1), b = MathF.Sqrt(u1);
                return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
            }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        private readonly List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { if (keys != null) list.AddRange(keys); Sort(); }

        private void Sort() => list.Sort((p, q) => p.time.CompareTo(q.time));

        // Cubic Hermite between neighbouring keys, held at the end values outside the key range.
        public float Evaluate(float t)
        {
            int n = list.Count;
            if (n == 0) return 0f;
            if (t <= list[0].time) return list[0].value;
            if (t >= list[n - 1].time) return list[n - 1].value;
            int i = 1;
            while (list[i].time < t) i++;
            Keyframe k0 = list[i - 1], k1 = list[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }
    }

    public struct LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        private static readonly string[] names = new string[32];
        private static readonly object gate = new object();

        static LayerMask() { ResetDeclared(); }

        private int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };

        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            lock (gate) return Array.IndexOf(names, layerName);
        }

        /// <summary>
        /// Unity has no such method, since its user layers come from project settings; here a new
        /// name takes the first free slot from 8 up, and a name already present returns its index.
        /// </summary>
        public static int DeclareLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Layer name must not be empty.", nameof(name));
            lock (gate)
            {
                int existing = Array.IndexOf(names, name);
                if (existing != -1) return existing;
                for (int i = 8; i < 32; i++)
                    if (names[i] == null) { names[i] = name; return i; }
            }
            throw new InvalidOperationException("All 32 layers are in use; cannot declare '" + name + "'.");
        }

        internal static void ResetDeclared()
        {
            lock (gate)
            {
                Array.Clear(names);
                Array.Copy(builtIn, names, builtIn.Length);
            }
        }
    }
}
