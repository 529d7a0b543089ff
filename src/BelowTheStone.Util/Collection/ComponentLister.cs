/*
 * Gathers the T component of each direct child of a parent transform, in child order. The
 * parameterless constructor leaves the list empty until UpdateComponents is called.
 */
namespace BelowTheStone
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class ComponentLister<T> where T : Component
    {
        [SerializeField]
        private Transform parentTransform;

        public IReadOnlyList<T> Components => components;

        private readonly List<T> components = new(10);

        public ComponentLister() { }

        public ComponentLister(Transform parentTransform)
        {
            this.parentTransform = parentTransform;
            UpdateComponents();
        }

        public T GetComponent(int index)
        {
            return components[index];
        }

        public void UpdateComponents()
        {
            components.Clear();
            foreach (Transform child in parentTransform)
            {
                // One entry per child, even one lacking T, so indices match child order.
                components.Add(child.GetComponent<T>());
            }
        }
    }
}
