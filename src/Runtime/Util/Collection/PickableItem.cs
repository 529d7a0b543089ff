/*
 * A serializable pair of a value and its selection weight; a new instance defaults to no value and
 * a weight of 1.
 */
namespace BelowTheStone.Util
{
    using System;
    using UnityEngine;

    [Serializable]
    public class PickableItem<T>
    {
        [SerializeReference]
        public T item;
        public float weight;

        public PickableItem(T item, float weight)
        {
            this.item = item;
            this.weight = weight;
        }

        public PickableItem()
        {
            this.item = default;
            this.weight = 1.0f;
        }
    }
}
