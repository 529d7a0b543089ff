/*
 * Pools instances of one prefab: idle ones are kept inactive and hidden from the hierarchy in a
 * FIFO queue, and handed-out ones are tracked in a linked list. SpawnObject reuses the oldest idle
 * instance or instantiates one when none remain, and ReturnObject moves it back, so the pool grows
 * on demand and nothing here shrinks it.
 */
namespace BelowTheStone.Util
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ObjectPool
    {
        private GameObject objectPrefab;
        private Queue<GameObject> inactiveObjects;
        private LinkedList<GameObject> activeObjects;

        public ObjectPool(GameObject objectPrefab, int initialCapacity)
        {
            this.objectPrefab = objectPrefab;

            inactiveObjects = new Queue<GameObject>();
            activeObjects = new LinkedList<GameObject>();

            for (var i = 0; i < initialCapacity; i++)
            {
                GenerateNewObject();
            }
        }

        private void GenerateNewObject()
        {
            GameObject obj = GameObject.Instantiate(objectPrefab);
            obj.hideFlags = HideFlags.HideInHierarchy;
            obj.SetActive(false);

            inactiveObjects.Enqueue(obj);
        }

        public GameObject SpawnObject()
        {
            // Growth is one instance at a time.
            if (inactiveObjects.Count == 0)
            {
                GenerateNewObject();
            }

            GameObject gameObject = inactiveObjects.Dequeue();
            gameObject.hideFlags = HideFlags.None;
            gameObject.SetActive(true);
            activeObjects.AddLast(gameObject);
            return gameObject;
        }

        public void ReturnObject(GameObject objectToReturn)
        {
            // Linear search over active objects; an object not spawned by this pool, or already
            // returned, throws.
            var node = activeObjects.Find(objectToReturn);

            if (node is null)
            {
                throw new ArgumentException("Trying to return an invalid GameObject to an ObjectPool");
            }

            activeObjects.Remove(node);
            node.Value.hideFlags = HideFlags.HideInHierarchy;
            node.Value.SetActive(false);
            inactiveObjects.Enqueue(node.Value);
        }
    }
}
