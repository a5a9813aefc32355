// Stand-in for the Unity engine: vectors, rotations, colours and random numbers as the game's
// scripts use them. It is not the engine.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

        /// <summary>
        /// Compares exactly, unlike Unity, whose Vector2 == counts vectors within a tiny distance
        /// of each other as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override bool Equals(object other) => other is Vector2 v && this == v;

        public override int GetHashCode() => HashCode.Combine(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    /// <summary>Keeps the Euler angles it was made from; nothing here rotates.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public static Color HSVToRGB(float h, float s, float v)
        {
            float sector = (h - MathF.Floor(h)) * 6f;
            int i = (int)sector % 6;
            float f = sector - MathF.Floor(sector);
            float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (i)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }

        public static void RGBToHSV(Color rgb, out float h, out float s, out float v)
        {
            float max = MathF.Max(rgb.r, MathF.Max(rgb.g, rgb.b));
            float delta = max - MathF.Min(rgb.r, MathF.Min(rgb.g, rgb.b));
            v = max;
            s = max > 0 ? delta / max : 0;
            if (delta == 0) h = 0;
            else if (max == rgb.r) h = (rgb.g - rgb.b) / delta;
            else if (max == rgb.g) h = 2 + (rgb.b - rgb.r) / delta;
            else h = 4 + (rgb.r - rgb.g) / delta;
            h /= 6;
            if (h < 0) h += 1;
        }

        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));

        private static byte ToByte(float f) => (byte)MathF.Round(Math.Clamp(f, 0, 1) * 255);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>The upper bound is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) => max > min ? _random.Next(min, max) : min;

        /// <summary>Both bounds are included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(_random.Next() / (double)(int.MaxValue - 1));
    }
}
