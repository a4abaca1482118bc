// Stand-in for the Unity engine: only the members that the December library calls, each doing its
// own work, so the library builds and runs outside Unity. It is not the engine.
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Hue, saturation and value, each in 0..1; pure red gives (0, 1, 1).
        /// </summary>
        public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
        {
            float max = Math.Max(rgb.r, Math.Max(rgb.g, rgb.b));
            float min = Math.Min(rgb.r, Math.Min(rgb.g, rgb.b));
            float delta = max - min;
            V = max;
            S = max > 0 ? delta / max : 0;
            if (delta <= 0) H = 0;
            else if (max == rgb.r) H = (rgb.g - rgb.b) / delta;
            else if (max == rgb.g) H = 2 + (rgb.b - rgb.r) / delta;
            else H = 4 + (rgb.r - rgb.g) / delta;
            H /= 6;
            if (H < 0) H += 1;
        }

        /// <summary>
        /// The opaque colour of hue, saturation and value, each in 0..1.
        /// </summary>
        public static Color HSVToRGB(float H, float S, float V)
        {
            float h = (H - (float)Math.Floor(H)) * 6;
            int sector = (int)h % 6;
            float f = h - (int)h;
            float p = V * (1 - S);
            float q = V * (1 - S * f);
            float t = V * (1 - S * (1 - f));
            switch (sector)
            {
                case 0: return new Color(V, t, p, 1);
                case 1: return new Color(q, V, p, 1);
                case 2: return new Color(p, V, t, 1);
                case 3: return new Color(p, q, V, 1);
                case 4: return new Color(t, p, V, 1);
                default: return new Color(V, p, q, 1);
            }
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        private static byte ToByte(float f) => (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f);
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>
        /// A float in 0..1, both ends included.
        /// </summary>
        public static float value => (float)(Generator.Next(int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>
        /// An int from min up to but not including max; min when max is not above it.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : Generator.Next(min, max);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// Field mRC is row R, column C, in Unity's column-vector layout.
    /// </summary>
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// The rotation that turns +Z onto forward and +Y as near upwards as it can. A zero forward
        /// gives no rotation; an upwards along forward is replaced by another axis.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double[] f = Normalized(forward.x, forward.y, forward.z);
            if (f == null) return new Quaternion(0, 0, 0, 1);
            double[] r = Normalized(upwards.y * f[2] - upwards.z * f[1], upwards.z * f[0] - upwards.x * f[2], upwards.x * f[1] - upwards.y * f[0]);
            if (r == null) r = Math.Abs(f[0]) < 0.9 ? Normalized(0, f[2], -f[1]) : Normalized(-f[2], 0, f[0]);
            double[] u = { f[1] * r[2] - f[2] * r[1], f[2] * r[0] - f[0] * r[2], f[0] * r[1] - f[1] * r[0] };

            // The rotation matrix has the columns r, u, f; it is turned into a quaternion by its
            // largest diagonal term.
            double trace = r[0] + u[1] + f[2];
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1) * 2;
                return Make((u[2] - f[1]) / s, (f[0] - r[2]) / s, (r[1] - u[0]) / s, s / 4);
            }
            if (r[0] >= u[1] && r[0] >= f[2])
            {
                double s = Math.Sqrt(1 + r[0] - u[1] - f[2]) * 2;
                return Make(s / 4, (u[0] + r[1]) / s, (f[0] + r[2]) / s, (u[2] - f[1]) / s);
            }
            if (u[1] >= f[2])
            {
                double s = Math.Sqrt(1 + u[1] - r[0] - f[2]) * 2;
                return Make((u[0] + r[1]) / s, s / 4, (f[1] + u[2]) / s, (f[0] - r[2]) / s);
            }
            double t = Math.Sqrt(1 + f[2] - r[0] - u[1]) * 2;
            return Make((f[0] + r[2]) / t, (f[1] + u[2]) / t, t / 4, (r[1] - u[0]) / t);
        }

        private static Quaternion Make(double x, double y, double z, double w) => new Quaternion((float)x, (float)y, (float)z, (float)w);

        private static double[] Normalized(double x, double y, double z)
        {
            double length = Math.Sqrt(x * x + y * y + z * z);
            return length < 1e-9 ? null : new[] { x / length, y / length, z / length };
        }
    }

    public class Transform
    {
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }

        public Transform()
        {
            localRotation = new Quaternion(0, 0, 0, 1);
            localScale = new Vector3(1, 1, 1);
        }
    }
}
