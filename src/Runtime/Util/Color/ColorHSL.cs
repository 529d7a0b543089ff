/*
 * Converts between Unity's RGB Color and an HSL struct whose hue, saturation and lightness lie in
 * 0..1, with alpha passed through. ToHSL works out hue in degrees from the largest channel and
 * scales it down at the end; ToRGB rebuilds each channel with HueToRGB at hue offsets of +1/3, 0
 * and -1/3.
 */
namespace BelowTheStone
{
    using System;
    using UnityEngine;

    public static class ColorUtil
    {
        public static ColorHSL ToHSL(this Color color)
        {
            float max = Math.Max(color.r, Math.Max(color.g, color.b));
            float min = Math.Min(color.r, Math.Min(color.g, color.b));
            float chroma = max - min;

            var hsl = new ColorHSL { a = color.a };

            // Grey has no hue, and zero chroma would divide by zero below.
            if (chroma == 0f)
            {
                hsl.h = 0f;
            }
            else if (max == color.r) { hsl.h = (60f * ((color.g - color.b) / chroma) + 360f) % 360f; }
            else if (max == color.g) { hsl.h = 60f * ((color.b - color.r) / chroma) + 120f; }
            else { hsl.h = 60f * ((color.r - color.g) / chroma) + 240f; }

            hsl.l = (max + min) / 2f;

            if (chroma == 0f)
            {
                hsl.s = 0f;
            }
            else
            {
                // Example: (1,0,0) has l 0.5 and chroma 1, so s = 1 / (1 - 0) = 1.
                hsl.s = chroma / (1f - Math.Abs(2f * hsl.l - 1f));
            }

            // Example: pure green (0,1,0) gives 60 * 0 + 120 = 120 degrees, so 1/3 here.
            hsl.h /= 360f;

            return hsl;
        }

        public static Color ToRGB(this ColorHSL colorHSL)
        {
            var resultColor = new Color { a = colorHSL.a };

            if (colorHSL.s == 0f)
            {
                resultColor.r = resultColor.g = resultColor.b = colorHSL.l;
            }
            else
            {
                float tempA = colorHSL.l < 0.5f
                    ? colorHSL.l * (1f + colorHSL.s)
                    : colorHSL.l + colorHSL.s - colorHSL.l * colorHSL.s;
                // tempA is the upper and tempB the lower channel bound; HueToRGB ramps between
                // them by hue position.
                float tempB = 2f * colorHSL.l - tempA;

                resultColor.r = HueToRGB(tempB, tempA, colorHSL.h + 1f / 3f);
                resultColor.g = HueToRGB(tempB, tempA, colorHSL.h);
                resultColor.b = HueToRGB(tempB, tempA, colorHSL.h - 1f / 3f);
            }

            return resultColor;
        }

        private static float HueToRGB(float p, float q, float t)
        {
            // One wrap brings t back into 0..1 for the ±1/3 offsets.
            if (t < 0f)
            {
                t += 1f;
            }

            if (t > 1f)
            {
                t -= 1f;
            }

            if (t < 1f / 6f)
            {
                return p + (q - p) * 6f * t;
            }

            if (t < 0.5f)
            {
                return q;
            }

            if (t < 2f / 3f)
            {
                return p + (q - p) * (2f / 3f - t) * 6f;
            }

            return p;
        }
    }

    public struct ColorHSL
    {
        public float h;
        public float s;
        public float l;
        public float a;

        public ColorHSL Brighten(float amount)
        {
            // Changes lightness in place and returns the struct, without clamping l.
            l += amount;

            return this;
        }
    }
}
