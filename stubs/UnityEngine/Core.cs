// A stand-in for Unity (no engine): UnityEngine's value types, maths, clock, devices and attributes
// that src/ uses. The clock and the devices hold what the engine or a device would set: tests set them.
namespace UnityEngine
{
    using System;

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);

        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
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

        public static Vector3 forward => new(0f, 0f, 1f);

        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    }

    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public int x;
        public int y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2Int one => new(1, 1);
        public static Vector2Int up => new(0, 1);
        public static Vector2Int down => new(0, -1);
        public static Vector2Int left => new(-1, 0);
        public static Vector2Int right => new(1, 0);

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new(a.x + b.x, a.y + b.y);
        public static Vector2Int operator -(Vector2Int a, Vector2Int b) => new(a.x - b.x, a.y - b.y);
        public static Vector2Int operator *(Vector2Int a, Vector2Int b) => new(a.x * b.x, a.y * b.y);
        public static Vector2Int operator /(Vector2Int a, int d) => new(a.x / d, a.y / d);
        public static bool operator ==(Vector2Int a, Vector2Int b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);

        public bool Equals(Vector2Int other) => this == other;
        public override bool Equals(object other) => other is Vector2Int v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct RectInt
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public RectInt(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2Int position
        {
            get => new(x, y);
            set
            {
                x = value.x;
                y = value.y;
            }
        }

        public Vector2Int size => new(width, height);
        public Vector2Int max => new(xMax, yMax);
        public int xMin => x;
        public int yMin => y;
        public int xMax => x + width;
        public int yMax => y + height;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        // Hue, saturation and value, each in 0..1
        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            float max = Math.Max(rgbColor.r, Math.Max(rgbColor.g, rgbColor.b));
            float chroma = max - Math.Min(rgbColor.r, Math.Min(rgbColor.g, rgbColor.b));
            V = max;
            S = max == 0f ? 0f : chroma / max;
            if (chroma == 0f) { H = 0f; }
            else if (max == rgbColor.r) { H = (rgbColor.g - rgbColor.b) / chroma; }
            else if (max == rgbColor.g) { H = 2f + (rgbColor.b - rgbColor.r) / chroma; }
            else { H = 4f + (rgbColor.r - rgbColor.g) / chroma; }
            H = (H / 6f + 1f) % 1f;
        }

        public static Color HSVToRGB(float H, float S, float V)
        {
            float sector = H * 6f % 6f;
            float chroma = V * S;
            float second = chroma * (1f - Math.Abs(sector % 2f - 1f));
            float min = V - chroma;
            (float r, float g, float b) = (int)sector switch
            {
                0 => (chroma, second, 0f),
                1 => (second, chroma, 0f),
                2 => (0f, chroma, second),
                3 => (0f, second, chroma),
                4 => (second, 0f, chroma),
                _ => (chroma, 0f, second),
            };
            return new Color(r + min, g + min, b + min);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Infinity = float.PositiveInfinity;

        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Floor(float f) => MathF.Floor(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Log10(float f) => MathF.Log10(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Random
    {
        /// <summary>
        /// It is unseeded and there is no InitState, so results change from run to run and can't be
        /// repeated, unlike Unity's Random.
        /// </summary>
        private static readonly System.Random random = new();

        /// <summary>
        /// NextDouble stays below 1, so maxInclusive never comes out, while Unity's float Range can
        /// return either end.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public enum KeyCode
    {
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeReference : Attribute { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    // Seconds since the game started: the engine sets it each frame, here a test does
    public static class Time
    {
        public static float time { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set here and start at 1920 by 1080, while in Unity they are read-only and
        /// give the real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Input
    {
        /// <summary>
        /// This can be set here, while in Unity it is read-only and comes from the mouse.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }
}
