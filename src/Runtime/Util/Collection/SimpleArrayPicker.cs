/*
 * Weighted random choice over a flat list of value–weight entries, using a cached weight total
 * that every pick scales its random number against. Items come from the constructors or AddItem;
 * any direct edit of a stored entry's weight must be followed by RefreshWeights so the total
 * matches. Picks walk the list, subtracting weights until the remainder falls inside an entry. A
 * pick can draw from the picker's own generator, from a caller's generator, or from a fixed sample
 * in [0,1].
 */
namespace BelowTheStone.Util
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Random = System.Random;

    [Serializable]
    public class SimpleArrayPicker<T>
    {
        [SerializeField]
        private List<PickableItem<T>> items;
        [SerializeField]
        private float weightSum;

        private Random rand;

        public int TotalItems => items.Count;

        public SimpleArrayPicker()
        {
            items = new();
            rand = new Random();
        }

        /// <summary>
        /// Keeps the caller's list itself, so later changes to that list affect picks; the total is
        /// summed once, here.
        /// </summary>
        public SimpleArrayPicker(List<PickableItem<T>> items)
        {
            this.items = items;

            foreach (PickableItem<T> weightItem in items)
            {
                weightSum += weightItem.weight;
            }

            rand = new Random();
        }

        /// <summary>
        /// Chains to this() first so the list and the generator exist before AddItem runs.
        /// </summary>
        public SimpleArrayPicker(List<WeightValuePair<T>> items) : this()
        {
            for (var i = 0; i < items.Count; i++)
            {
                AddItem(items[i].item, items[i].weight);
            }
        }


        public SimpleArrayPicker(IEnumerable<IWeightValuePair<T>> items) : this()
        {
            foreach (IWeightValuePair<T> item in items)
            {
                // Each entry is converted through its own ToWeightValuePair before it is added.
                WeightValuePair<T> valuePair = item.ToWeightValuePair();

                AddItem(valuePair.item, valuePair.weight);
            }
        }

        public void AddItem(T item, float weight)
        {
            items.Add(new PickableItem<T>(item, weight));
            weightSum += weight;
        }

        public T Pick()
        {
            return PickItem().item;
        }

        /// <summary>
        /// Draws from the supplied generator, so a seeded generator repeats the same sequence of
        /// picks.
        /// </summary>
        public T Pick(Random rand)
        {
            return PickItem(rand).item;
        }


        public PickableItem<T> PickItem()
        {
            // NextDouble is below 1, but the cast to float can round a value just below 1 up to
            // weightSum, which the fallback after the loop covers.
            float sampleValue = (float)rand.NextDouble() * weightSum;
            foreach (PickableItem<T> weightItem in items)
            {
                if (sampleValue < weightItem.weight)
                {
                    return weightItem;
                }

                sampleValue -= weightItem.weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            return items.FindLast(weightItem => weightItem.weight > 0) ?? throw new Exception();
        }
        
        /// <summary>
        /// For example, weights 3 and 1 with a sample of 0.75 scale to 3, which is not below 3, so
        /// it passes to the second entry with 0 left and returns that entry.
        /// </summary>
        public PickableItem<T> PickItem(float sampleValue)
        {
            sampleValue = Mathf.Clamp01(sampleValue) * weightSum;
            foreach (PickableItem<T> weightItem in items)
            {
                if (sampleValue < weightItem.weight)
                {
                    return weightItem;
                }

                sampleValue -= weightItem.weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            return items.FindLast(weightItem => weightItem.weight > 0) ?? throw new Exception();
        }

        public PickableItem<T> PickItem(Random rand)
        {
            float sampleValue = (float)rand.NextDouble() * weightSum;
            foreach (PickableItem<T> weightItem in items)
            {
                if (sampleValue < weightItem.weight)
                {
                    return weightItem;
                }

                sampleValue -= weightItem.weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            return items.FindLast(weightItem => weightItem.weight > 0) ?? throw new Exception();
        }

        /// <summary>
        /// Recomputes the total from the stored weights and replaces the generator with a new
        /// unseeded one.
        /// </summary>
        public void RefreshWeights()
        {
            weightSum = 0;
            foreach (PickableItem<T> weightItem in items)
            {
                weightSum += weightItem.weight;
            }

            rand = new Random();
        }
    }
}
