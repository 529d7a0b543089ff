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
            T _item = item;
            float _weight = weight;

            this.item = _item;
            this.weight = _weight;
        }

        public PickableItem()
        {
            var _weight = 1.0f;

            this.item = default;
            this.weight = _weight;
        }
    }
}
