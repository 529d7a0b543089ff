/*
 * Collects small extension and helper methods used across the game. A static constructor builds
 * one shared quad mesh, and GetQuad hands out that instance. The other helpers are independent:
 * row-major lookup into a NativeArray, deep array copying through ICopyable, Unix time, splitting
 * a text asset into hyphen-delimited blocks, substring search on a StringBuilder without
 * converting it to a string, and conversion between Vector2Int and int2.
 */
using System;
using System.Text;

using Unity.Collections;
using Unity.Mathematics;

using UnityEngine;

using static Unity.Mathematics.math;

public static class BriribexUtil {
    public static readonly Mesh normalQuad;
    /// <summary>
    /// Runs once before the class is first used, so normalQuad exists before any caller reaches
    /// GetQuad.
    /// </summary>
    static BriribexUtil() {
        normalQuad = new Mesh();

        // The corners run from -1 to 1, so the quad is two units wide and centred on the origin.
        // The vertex order is bottom-left, top-left, top-right, bottom-right.
        Vector3[] vertices = new Vector3[]
        {
            new Vector3(-1, -1, 0),
            new Vector3(-1, 1, 0),
            new Vector3(1, 1, 0),
            new Vector3(1, -1, 0),
        };

        normalQuad.vertices = vertices;

        int[] tris = new int[6]
        {
            // lower left triangle
            0, 1, 2,
            // upper right triangle
            2, 3, 0
        };
        normalQuad.triangles = tris;

        // Every normal points toward -Z, which is the side facing a default camera that looks down
        // +Z.
        Vector3[] normals = new Vector3[4]
        {
            -Vector3.forward,
            -Vector3.forward,
            -Vector3.forward,
            -Vector3.forward,
        };
        normalQuad.normals = normals;

        // Each UV matches the corner at the same index, so (0,0) sits at the bottom-left vertex.
        Vector2[] uv = new Vector2[4]
        {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(1, 0),
        };
        normalQuad.uv = uv;
    }

    /// <summary>
    /// Reads a flat row-major array as a grid. For example, width 4 and (x=1, y=2) read index 9.
    /// </summary>
    public static T Get2D<T>(this Unity.Collections.NativeArray<T> array, int width, int x, int y) where T : struct {
        return array[x + width * y];
    }

    /// <summary>
    /// Each element is duplicated through MakeCopy, so the new array does not share the element
    /// objects with the source.
    /// </summary>
    public static T[] ArrayCopy<T>(this T[] array) where T : ICopyable<T> {
        T[] retVal = new T[array.Length];
        for (int i = 0; i < array.Length; i++) {
            retVal[i] = array[i].MakeCopy();
        }
        return retVal;
    }

    /// <summary>
    /// Returns the current time since the start of the Unix Epoch
    /// </summary>
    /// <returns>Current time in seconds</returns>
    public static long GetUnixTime() {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Returns the same Mesh instance on every call, so any change made to it shows up for every
    /// caller.
    /// </summary>
    public static Mesh GetQuad() {
        return normalQuad;
    }

    /// <summary>
    /// Each block must begin with --- followed by CRLF and end with CRLF followed by ---. The lazy,
    /// Singleline match lets a block span several lines and stop at the first closing marker.
    /// </summary>
    public static string[] ConvertSpecialStringListFileToStringArray(TextAsset textAsset) {
        // Regex to gather all info between 3 hyphens: ie --- whatever ---
        System.Text.RegularExpressions.MatchCollection matches =
            System.Text.RegularExpressions.Regex.Matches(textAsset.text,
            "---.*?---", System.Text.RegularExpressions.RegexOptions.Singleline);

        string[] formattedStrings = new String[matches.Count];

        int index = 0;
        foreach (System.Text.RegularExpressions.Match match in matches) {
            // Remove first 5 characters, --- + \r + \n 
            // Remove last 5 characters, \r + \n + ---
            formattedStrings[index] =
                match.Value.Substring(
                5, // 3 - + \r + \n 
                match.Value.Length - 5 - 5); // - (\r + \n + ---) - what the first one leaves

            index++;
        }

        return formattedStrings;
    }

    public static bool ContainsSubstring(this StringBuilder sb, string substring) {
        int substrLength = substring.Length;
        int sbLength = sb.Length;

        if (substrLength > sbLength) {
            return false;
        }

        // Tries every start position where the substring still fits. With a builder of length 5
        // and a substring of length 2, the starts are 0 to 3.
        for (int i = 0; i <= sbLength - substrLength; i++) {
            bool match = true;

            for (int j = 0; j < substrLength; j++) {
                if (sb[i + j] != substring[j]) {
                    match = false;
                    break;
                }
            }

            if (match) {
                return true;
            }
        }

        return false;
    }

    public static int2 ToInt2(this Vector2Int vec) {
        return int2(vec.x, vec.y);
    }

    public static Vector2Int ToVec(this int2 vec) {
        return new Vector2Int(vec.x, vec.y);
    }
}
