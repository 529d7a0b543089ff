// A stand-in for Unity.Mathematics (no engine): the types and functions of math that src/ uses.
namespace Unity.Mathematics
{
    using System;

    /// <summary>
    /// Unlike Unity.Mathematics, this int2 has only its two fields and a constructor, with no
    /// operators or swizzles.
    /// </summary>
    public struct int2
    {
        public int x;
        public int y;

        public int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class math
    {
        public static int2 int2(int x, int y) => new(x, y);
        public static int abs(int x) => Math.Abs(x);
        public static int dot(int2 x, int2 y) => x.x * y.x + x.y * y.y;
        public static float cos(float x) => MathF.Cos(x);
        public static float sin(float x) => MathF.Sin(x);
        public static float atan2(float y, float x) => MathF.Atan2(y, x);
        public static float round(float x) => MathF.Round(x);
    }
}
