/*
 * Collects stateless math helpers. These cover modulo that never goes negative, range remapping,
 * angle and vector conversions, grid snapping, conversion between decibels and linear volume, and
 * conversion between flat indices and grid coordinates. Further helpers handle 8-way direction
 * quantizing, rotation, and integer rectangles placed from a centre or from a side. Nothing is
 * shared between calls. RasterCoordinate and IndexToCoord are inverses for the same width, and
 * LinearToDecibel and DecibelToLinear are inverses for positive input.
 */
using System;
using System.Linq;

using UnityEngine;

using static Unity.Mathematics.math;
using static UnityEngine.Mathf;
using System.Runtime.CompilerServices;

public static class MathUtil {
    public const float HalfPi = 90 * Deg2Rad;
    public const float DB_FACTOR = 20;

    /// <summary>
    /// C# % keeps the sign of a, so the result is shifted up by n. For example, -3 mod 5 gives -3,
    /// which becomes 2.
    /// </summary>
    public static int mod(this int a, int n) {
        a = a % n;
        if (a < 0) {
            return a + n;
        }
        return a;
    }

    /// <summary>
    /// Floored modulo for floats. For example, -1 nfmod 3 = -1 - 3*floor(-0.333) = 2.
    /// </summary>
    public static float nfmod(this float a, float b) {
        return a - b * Mathf.Floor(a / b);
    }

    public static bool IsCloseToZero(float x) {
        return Abs(x) < 0.0001f;
    }

    /// <summary>
    /// Maps value linearly from one range to another. For example, 5 mapped from 0..10 to 100..200
    /// gives 150.
    /// </summary>
    public static float Remap(float value, float from1, float to1, float from2, float to2) {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    public static uint Clamp(uint value, uint min, uint max) {
        if (value < min) { return min; }
        if (value > max) { return max; }
        return value;
    }

    public static Vector2 AngleToUnit(float radians) {
        return new Vector2(cos(radians), sin(radians));
    }

    public static Vector2 AngleToNormalVec(float angle) {
        return new Vector2(Cos(angle), Sin(angle));
    }

    /// <summary>
    /// Floors to the cell below, not the nearest one. For example, with 2 cells per unit, 1.3
    /// becomes floor(2.6)/2 = 1.0.
    /// </summary>
    public static Vector2 SnapToWorldGrid(Vector2 point, float cellsPerUnit) {
        return new Vector2(Mathf.Floor(point.x * cellsPerUnit) / cellsPerUnit, Mathf.Floor(point.y * cellsPerUnit) / cellsPerUnit);
    }

    public static float LinearToDecibel(float linear) {
        float dB;

        // Log10(0) would be negative infinity, so a silent signal is given the fixed value -144 dB
        // instead.
        if (linear != 0) {
            dB = DB_FACTOR * Log10(linear);
        } else {
            dB = -144.0f;
        }

        return dB;
    }

    /// <summary>
    /// For example, 20 dB gives 10^(20/20) = 10.
    /// </summary>
    public static float DecibelToLinear(float db) {
        return Pow(10.0f, db / DB_FACTOR);
    }

    public static int RasterCoordinate(int x, int y, int width) {
        return x + y * width;
    }

    /// <summary>
    /// Division gives the row and the remainder gives the column. For example, index 9 with width 4
    /// gives (1, 2).
    /// </summary>
    public static (int x, int y) IndexToCoord(int index, int gridWidth) {
        int q = Math.DivRem(index, gridWidth, out int rem);
        return (rem, q);
    }
    public static Vector2 Floor(this Vector2 vec) => new Vector2(Mathf.Floor(vec.x), Mathf.Floor(vec.y));

    public static bool IsVectorZero(this Vector2 vec) => vec.x == 0 && vec.y == 0;

    public static float UnitToAngle(Vector2 unitVector) {
        return atan2(unitVector.y, unitVector.x);
    }

    /// <summary>
    /// For example, (1, 2) hashes to 1*11 + 2*17 = 45.
    /// </summary>
    public static uint HashVec2Int(Vector2Int vec2) {
        return (uint)dot(int2(vec2.x, vec2.y), int2(11, 17));
    }

    /// <summary>
    /// Skips the square root, so it suits comparing distances.
    /// </summary>
    public static float SquareDistance(Vector2Int a, Vector2Int b) {
        Vector2Int diff = b - a;
        return diff.x * diff.x + diff.y * diff.y;
    }

    public static (Vector2 UnitVector, float Magnitude) SeperateVector(Vector2 vec) {
        float magnitude = vec.magnitude;
        return (vec / magnitude, magnitude);
    }

    /// <summary>
    /// atan2 returns an angle from -pi to pi. That angle is scaled to eighths of a turn, and adding
    /// 8 before % 8 keeps the result in 0..7, counted counterclockwise from +x. For example, (0,-1)
    /// gives -2 + 8 = 6, and (-1,0) gives 12 % 8 = 4.
    /// </summary>
    public static int To8Way(this Vector2 vec) {
        float angle = atan2(vec.y, vec.x);
        return (int)(round(8 * (angle) / (2 * Mathf.PI) + 8) % 8);
    }

    public static Vector2 Rotate(this Vector2 v, float degrees) {
        float sin = Sin(degrees * Deg2Rad);
        float cos = Cos(degrees * Deg2Rad);

        // The original components are saved because v.x is overwritten before v.y is computed.
        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }

    /// <summary>
    /// Integer division rounds the half size down. For example, centre 10 and size 5 give x = 8,
    /// covering 8 through 12.
    /// </summary>
    public static RectInt RectFromCenter(Vector2Int startCenter, Vector2Int size) {
        return new RectInt(startCenter.x - size.x / 2, startCenter.y - size.y / 2, size.x, size.y);
    }

    /// <summary>Similar to RectFromCenter, except it extends outwards from the start position, instead of from its center. Note: direction will only be applied on the axis of the smaller value passed into size () 
    /// value.(x,y) = +-1. Used typically to see if two connecting rooms don't overlap.</summary>
    public static RectInt RectFromSide(Vector2Int start, Vector2Int size, Vector2Int direction) {
        // A vertical direction swaps the axes of size, so the same size describes the rectangle
        // for either orientation.
        if (direction.x == 0) {
            size = new Vector2Int(size.y, size.x);
        }
        RectInt rect = RectFromCenter(start, size);
        // Shifts the rectangle by half its size along direction, so it grows outward from start.
        // For example, start (0,0), size (4,2) and direction (1,0) move x from -2 to 0.
        rect.position += direction * (size / 2);
        return rect;
    }
}
