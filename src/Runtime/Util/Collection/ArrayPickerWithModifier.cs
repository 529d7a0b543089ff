/*
 * Weighted random choice over parallel lists: one list of values, one of base weights and, for the
 * modifier variant, one of modifier records that a caller-supplied function turns into a
 * multiplier per entry. Both samplers map a number in [0,1] onto the total weight and walk the
 * weights in order, subtracting each until the remainder falls inside one. A sample at the very
 * top falls back to the last positive weight. The lists are matched by index, so they need equal
 * lengths.
 */
namespace BelowTheStone.Util
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    internal static class WeightedPicker
    {
        public static void Test()
        {
            var arr = new[] { "rock", "iron", "copper", "gold" };
            var weights = new[] { 1f, 1f, 1f, 1f };
            var modifiers = new[]
            {
                new ModifierData(),
                new ModifierData(),
                new ModifierData(),
                new ModifierData(),
            };

            SampleWithModifier(arr, weights, modifiers, ModifierFunc, 0.5f);
        }

        /// <summary>
        /// Turns one modifier record into a weight multiplier: for example A, B, C and D all 1 with
        /// distance 0.5 give 4 × 0.5 = 2.
        /// </summary>
        public static float ModifierFunc(ModifierData data)
        {
            return (data.A + data.B + data.C + data.D) * data.distance;
        }

        public static T Sample<T>(IReadOnlyList<T> data, IReadOnlyList<float> weights, float sampleValue)
        {
            // The total is recomputed on every call, so the weights may change freely between
            // calls.
            float weightSum = weights.Sum();
            sampleValue = Mathf.Clamp01(sampleValue) * weightSum;

            for (var i = 0; i < weights.Count; i++)
            {
                float weight = weights[i];
                if (sampleValue < weight)
                {
                    return data[i];
                }

                sampleValue -= weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            for (var i = weights.Count - 1; i >= 0; i--)
            {
                if (weights[i] > 0)
                {
                    return data[i];
                }
            }

            throw new Exception("Failed To Pick A Value");
        }

        public static T SampleWithModifier<T, M>(
            IReadOnlyList<T> data,
            IReadOnlyList<float> weights,
            IReadOnlyList<M> modifiers,
            Func<M, float> modifierFunc,
            float sampleValue)
        {
            // The modified weights live on the stack for this call only, avoiding a heap
            // allocation; the span length follows weights, and data and modifiers are read at the
            // same indices.
            Span<float> normalizedWeights = stackalloc float[weights.Count];
            float weightSum = 0;

            for (var i = 0; i < normalizedWeights.Length; i++)
            {
                // A multiplier of zero removes that entry from this draw; if every product is
                // zero, the fallback below finds no positive weight and the method throws.
                float modifiedWeight = weights[i] * modifierFunc(modifiers[i]);
                normalizedWeights[i] = modifiedWeight;
                weightSum += modifiedWeight;
            }

            // For example, base weights 1 and 1 with multipliers 2 and 0.5 give 2 and 0.5, a total
            // of 2.5; a sample of 0.5 scales to 1.25, which is below 2 and picks the first entry.
            sampleValue = Mathf.Clamp01(sampleValue) * weightSum;

            for (var i = 0; i < weights.Count; i++)
            {
                float weight = normalizedWeights[i];
                if (sampleValue < weight)
                {
                    return data[i];
                }

                sampleValue -= weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            for (var i = weights.Count - 1; i >= 0; i--)
            {
                if (normalizedWeights[i] > 0)
                {
                    return data[i];
                }
            }

            throw new Exception("Failed To Pick A Value");
        }
    }

    /// <summary>
    /// Inputs to ModifierFunc: the four terms are summed and the sum is scaled by distance.
    /// </summary>
    internal struct ModifierData
    {
        public float A;
        public float B;
        public float C;
        public float D;
        public float distance;
    }

    /// <summary>
    /// Holds a serialized list of modifier records of any type.
    /// </summary>
    public class ArrayPickerModifier<M>
    {
        [SerializeField]
        private List<M> modifiers;

        public ArrayPickerModifier()
        {
            modifiers = new List<M>();
        }

        public float EvaluateModifier(int index)
        {
            return 0;
        }
    }
}
