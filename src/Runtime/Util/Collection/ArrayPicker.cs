/*
 * Picks one value at random in proportion to a weight per entry, where an entry is either a plain
 * value or another picker that is asked to pick in turn, so pickers can nest. Each AddItem call
 * appends an entry and grows a running weight total. Sample and Pick scale a number in [0,1] by
 * that total and walk the list in insertion order, subtracting weights until the remainder falls
 * inside an entry.
 */
namespace BelowTheStone.Util
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public interface IPickableItem
    {
    }

    public interface IPickableItem<T> : IPickableItem
    {
        T Pick();
    }
    
    [Serializable]
    public class ArrayPicker<T> : IPickableItem<T>
    {
        [SerializeField]
        private List<PickableItem> items;

        /// <summary>
        /// Running sum of every weight passed to AddItem; this class only ever adds to it.
        /// </summary>
        [SerializeField]
        private float weightSum;

        private System.Random rand;

        public ArrayPicker()
        {
            items = new List<PickableItem>();
            rand = new System.Random();
        }

        public void AddItem(T item, float weight)
        {
            items.Add(new PickableItem(new SingleItem(item), weight));
            weightSum += weight;
        }
        public void AddItem(IPickableItem<T> item, float weight)
        {
            items.Add(new PickableItem(item, weight));
            weightSum += weight;
        }

        /// <summary>
        /// Deterministic variant that takes the position instead of drawing it: for weights 1, 2, 1
        /// and a sample of 0.6, the scaled value is 2.4, which passes the first entry (1.4 left)
        /// and lands in the second.
        /// </summary>
        public T Sample(float sampleValue)
        {
            sampleValue = Mathf.Clamp01(sampleValue) * weightSum;

            foreach (PickableItem weightItem in items)
            {
                if (sampleValue < weightItem.weight)
                {
                    return weightItem.item.Pick();
                }

                sampleValue -= weightItem.weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            int last = items.FindLastIndex(weightItem => weightItem.weight > 0);
            // With no positive weight at all, for example an empty list, there is nothing to
            // return and an exception is thrown.
            return last >= 0 ? items[last].item.Pick() : throw new Exception("Failed To Pick A Value");
        }

        public T Pick()
        {
            // NextDouble is below 1, but the cast to float can round a value just below 1 up to
            // exactly 1, which the fallback after the loop covers.
            float sampleValue = (float)rand.NextDouble() * weightSum;
            foreach (PickableItem weightItem in items)
            {
                if (sampleValue < weightItem.weight)
                {
                    return weightItem.item.Pick();
                }

                sampleValue -= weightItem.weight;
            }

            // A sample at the top of the range (or float rounding) leaves the last weighted item
            int last = items.FindLastIndex(weightItem => weightItem.weight > 0);
            return last >= 0 ? items[last].item.Pick() : throw new Exception("Failed To Pick A Value");
        }

        [Serializable]
        private struct PickableItem
        {
            /// <summary>
            /// SerializeReference lets Unity store this interface-typed field, so it can hold
            /// either a SingleItem or a nested ArrayPicker.
            /// </summary>
            [SerializeReference] public IPickableItem<T> item;

            public float weight;

            public PickableItem(IPickableItem<T> item, float weight)
            {
                this.item = item;
                this.weight = weight;
            }
        }

        [Serializable]
        private struct SingleItem : IPickableItem<T>
        {
            public T item;
            public T Pick() => this.item;

            public SingleItem(T item)
            {
                this.item = item;
            }
        }
    }
}
