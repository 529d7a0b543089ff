/*
 * Pairs an item with a float weight, defaulting to 1, for Unity serialization; IWeightValuePair
 * lets other types convert themselves into such a pair.
 */
namespace BelowTheStone.Util
{
    using System;
    using UnityEngine;

    public interface IWeightValuePair<T>
    {
        public WeightValuePair<T> ToWeightValuePair();
    }

    [Serializable]
    public struct WeightValuePair<T>
    {
        [SerializeReference]
        public T item;
        [SerializeField]
        public float weight;

        public WeightValuePair(T item)
        {
            this.item = item;
            weight = 1f;
        }

        public WeightValuePair(T item, float weight) : this(item)
        {
            this.weight = weight;
        }
    }
}
