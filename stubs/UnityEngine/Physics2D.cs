// A stand-in for Unity's 2D physics (no engine): queries against the axis-aligned boxes of the
// BoxCollider2Ds on active GameObjects. Nothing moves and nothing collides by itself.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // The Rigidbody2D on its GameObject or the nearest parent
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }

                return null;
            }
        }
    }

    // A box centred on its transform's position
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new(1f, 1f);
    }

    public class Rigidbody2D : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public Transform transform => collider?.transform;
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = -1;
            return this;
        }
    }

    public static class Physics2D
    {
        // Hits sorted by distance; a ray that starts inside a box hits it at distance 0
        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter,
            List<RaycastHit2D> results, float distance = Mathf.Infinity)
        {
            results.Clear();
            Vector2 dir = direction / direction.magnitude;
            foreach (BoxCollider2D box in Colliders(contactFilter))
            {
                (Vector2 min, Vector2 max) = Bounds(box);
                float near = 0f;
                float far = distance;
                if (Slab(origin.x, dir.x, min.x, max.x, ref near, ref far) &&
                    Slab(origin.y, dir.y, min.y, max.y, ref near, ref far))
                {
                    var point = new Vector2(origin.x + dir.x * near, origin.y + dir.y * near);
                    results.Add(new RaycastHit2D { collider = box, point = point, distance = near });
                }
            }

            results.Sort((a, b) => a.distance.CompareTo(b.distance));
            return results.Count;
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results,
            float distance = Mathf.Infinity, int layerMask = -5)
        {
            var hits = new List<RaycastHit2D>();
            var filter = new ContactFilter2D { useTriggers = true, useLayerMask = true, layerMask = layerMask };
            int count = Math.Min(Raycast(origin, direction, filter, hits, distance), results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            (Vector2 min, Vector2 max) = Bounds((BoxCollider2D)collider);
            foreach (BoxCollider2D box in Colliders(contactFilter))
            {
                (Vector2 otherMin, Vector2 otherMax) = Bounds(box);
                if (box != collider && min.x < otherMax.x && otherMin.x < max.x &&
                    min.y < otherMax.y && otherMin.y < max.y)
                {
                    results.Add(box);
                }
            }

            return results.Count;
        }

        private static IEnumerable<BoxCollider2D> Colliders(ContactFilter2D filter)
        {
            foreach (GameObject obj in GameObject.scene.ToArray())
            {
                // Only the object's own activeSelf is checked, so a box under an inactive parent
                // is still found, and a collider has no enabled switch; Unity queries neither.
                if (!obj.activeSelf || (filter.useLayerMask && (filter.layerMask & (1 << obj.layer)) == 0))
                {
                    continue;
                }

                foreach (Component component in obj.components)
                {
                    if (component is BoxCollider2D box && (filter.useTriggers || !box.isTrigger))
                    {
                        yield return box;
                    }
                }
            }
        }

        private static (Vector2 min, Vector2 max) Bounds(BoxCollider2D box)
        {
            // Only the position is used, with no offset, scale or rotation, unlike Unity's
            // BoxCollider2D.
            Vector2 center = box.transform.position;
            return (new Vector2(center.x - box.size.x / 2f, center.y - box.size.y / 2f),
                new Vector2(center.x + box.size.x / 2f, center.y + box.size.y / 2f));
        }

        // Narrows [near, far] to where the ray is between min and max on one axis
        private static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (dir == 0f)
            {
                return origin >= min && origin <= max;
            }

            float t1 = (min - origin) / dir;
            float t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
