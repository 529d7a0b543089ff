using System;

using UnityEngine;

/// <summary>
/// One shared static state, so the same seed replays the same sequence for every method built on
/// Next.
/// </summary>
public static class Rand {
    private static uint randState;

    static Rand() {
    }

    public static void SetSeed(uint seed) {
        randState = seed;
    }

    // RNG based on some crt suggestion. The internals don't matter too much, but they should "look" random
    public static uint Next() {
        // Linear congruential step, reduced mod 2^32 by uint wraparound. Example: state 1 becomes
        // 1664525 + 1013904223 = 1015568748.
        randState = (randState * 1664525) + 1013904223;
        return randState;
    }

    public static uint Next(uint maxExclusive) {
        // maxExclusive of 0 throws DivideByZeroException.
        return Next() % maxExclusive;
    }

    public static uint NextInc(uint maxInclusive) {
        // maxInclusive must be below uint.MaxValue, since adding 1 wraps to 0 and % 0 throws.
        return Next() % (maxInclusive + 1);
    }

    public static float NextFloat() {
        // Ranges over [0, 1] including 1, so Range(float) can return maxEx.
        return (float)((double)Next() / uint.MaxValue);
    }

    public static int Range(int min, int maxEx) {
        // Example: Range(-3, 2) takes Next % 5, giving -3 to 1. min equal to maxEx makes the
        // modulus 0 and throws.
        return (int)(min + Next((uint)(maxEx - min)));
    }

    public static float Range(float min, float maxEx) {
        return min + NextFloat() * (maxEx - min);
    }

    public static int RangeInc(int min, int maxInc) {
        return (int)(min + NextInc((uint)(maxInc - min)));
    }

    public static T Pick<T>(T[] arr) {
        uint randomIndex = Next((uint)arr.Length);
        return arr[randomIndex];
    }

    /// <returns>A random position in a range between 2 x positions and 2 y positions. Note: Vector2.Lerp does not work for this.</returns>
    public static Vector2 PointIn2DRange(float xMin, float xMax, float yMin, float yMax) {
        // This uses UnityEngine.Random rather than randState, so SetSeed has no effect on it. The
        // int overload adds 1 because the int Random.Range excludes its max, which makes both
        // bounds inclusive.
        return new Vector2(UnityEngine.Random.Range(xMin, xMax), UnityEngine.Random.Range(yMin, yMax));
    }

    /// <returns>A random position in a range between 2 x positions and 2 y positions. Note: Vector2.Lerp does not work for this.</returns>
    public static Vector2Int PointIn2DRange(int xMin, int xMax, int yMin, int yMax) {
        return new Vector2Int(UnityEngine.Random.Range(xMin, xMax + 1), UnityEngine.Random.Range(yMin, yMax + 1));
    }

    public static Vector2 OnUnitCircle() {
        // This uses UnityEngine.Random as well, so it is not reproduced by SetSeed.
        float t = UnityEngine.Random.Range(0.0f, 2 * Mathf.PI);
        return new Vector2(Mathf.Cos(t), Mathf.Sin(t));
    }

    private static ulong RandFunc2(ulong x) {
        x *= 846796003;
        x += 11400714819323198485ul;
        return x;
    }
}
