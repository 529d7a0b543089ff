using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public static class PhysUtil {

    /// <summary>
    /// These are shared, preallocated buffers. Every call overwrites them and returns the same list
    /// instance, so copy the contents before the next query if they must persist.
    /// </summary>
    public static readonly List<Collider2D> overlapResults = new List<Collider2D>(512);
    public static readonly List<RaycastHit2D> raycastResults = new List<RaycastHit2D>(512);

    // For Internal use only! ListUniqueObjects
    public static readonly List<GameObject> objectBuffer = new List<GameObject>(512);
    public static readonly HashSet<GameObject> objectHashBuffer = new HashSet<GameObject>(512);


    // Settings to simplify raycasts
    public static readonly ContactFilter2D noFilter;
    public static readonly ContactFilter2D useTriggers;
    public static readonly ContactFilter2D noTriggers;
    public static readonly ContactFilter2D hitboxFilter;
    public static readonly ContactFilter2D meleeRaycastFilter;
    public static readonly ContactFilter2D levelColliderFilter;
    public static readonly LayerMask UILayerMask = 1 << LayerMask.NameToLayer("UI");
    public static readonly ContactFilter2D uiFilter;
    

    // Access to all overlaps. These will *not* be sorted by distance
    public static IEnumerable<Collider2D> OverlapResults { get { return overlapResults; } }    

    /// <summary>
    /// Useful method because a lambda on these will create a closure: a heap memory allocation 
    /// </summary>
    private static Comparison<RaycastHit2D> rayHitComparer = new Comparison<RaycastHit2D>(CompareRayHits);
    static PhysUtil() {
        noFilter.NoFilter();

        noTriggers.useTriggers = false;

        useTriggers.useTriggers = true;
        

        hitboxFilter.useTriggers = true;
        hitboxFilter.useLayerMask = true;
        // If the layer name doesn't exist, NameToLayer gives -1. C# masks the shift count, so the
        // mask becomes bit 31.
        hitboxFilter.layerMask = 1 << LayerMask.NameToLayer("Hitbox");

        // ContactFilter2D is a struct, so this copy can gain the Level layer without changing
        // hitboxFilter.
        meleeRaycastFilter = hitboxFilter;
        meleeRaycastFilter.layerMask |= 1 << LayerMask.NameToLayer("Level");

        levelColliderFilter.useLayerMask = true;
        levelColliderFilter.layerMask = 1 << LayerMask.NameToLayer("Level");

        uiFilter.useLayerMask = true;
        uiFilter.layerMask = UILayerMask;
    }

    /// <summary>
    /// Perform a raycast with no filter or triggers
    /// </summary>
    /// <param name="origin">start position</param>
    /// <param name="direction">direction to shoot in</param>
    /// <returns>All ray hits. Note! These will be sorted by distance! </returns>
    public static List<RaycastHit2D> Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity) {
        Physics2D.Raycast(origin, direction, noFilter, raycastResults, distance);
        return raycastResults;
    }

    /// <summary>
    /// Perform a raycast.
    /// </summary>
    /// <param name="origin">start position</param>
    /// <param name="direction">direction to shoot in</param>
    /// <param name="filter">set layer masks and if should ignore triggers</param>
    /// <returns>All ray hits. Sorted by distance.</returns>
    public static List<RaycastHit2D> Raycast(Vector2 origin, Vector2 direction, ContactFilter2D filter, float distance = Mathf.Infinity) {
        Physics2D.Raycast(origin, direction, filter, raycastResults, distance);
        return raycastResults;
    }

    /// <summary>
    /// Performs a raycast, ignoring self in the hits. Triggers are not included in results.
    /// Other GameObjects' rigidbodys are ignored when hit is detected
    /// </summary>
    /// <param name="origin">Start position</param>
    /// <param name="direction">direction to raycast</param>
    /// <param name="selfRigidbody">the rigidbody of the GameObject all other GameObjects will be excluded from "blocking" the raycast</param>
    /// <returns></returns>
    public static RaycastHit2D RaycastIgnoreSelf(Vector2 origin, Vector2 direction, Rigidbody2D selfRigidbody) {
        // Triggers are excluded here through noTriggers.
        Raycast(origin, direction, noTriggers);
        return FindFirstRayHitIgnoreSelf(selfRigidbody);
    }

    /// <summary>
    /// Performs a raycast, ignoring self in the hits. Triggers are not included in results.
    /// Other GameObjects' rigidbodys are ignored when hit is detected
    /// </summary>
    /// <param name="origin">Start position</param>
    /// <param name="direction">direction to raycast</param>
    /// <param name="selfObjectRoot">root object of "self", other root objects will be ignored for raycast hits. Use transform.root.gameObject to perform this</param>
    /// <returns></returns>
    public static RaycastHit2D RaycastIgnoreSelf(Vector2 origin, Vector2 direction, GameObject selfObjectRoot) {
        Raycast(origin, direction, noTriggers);
        return FindFirstRayHitIgnoreSelf(selfObjectRoot);
    }

    /// <summary>
    /// Performs a raycast, ignoring self in the hits.
    /// Other GameObjects' rigidbodys are ignored when hit is detected
    /// </summary>
    /// <param name="origin">Start position</param>
    /// <param name="direction">direction to raycast</param>
    /// <param name="selfObjectRoot">root object of "self", other root objects will be ignored for raycast hits. Use transform.root.gameObject to perform this</param>
    /// <param name="filter">the filter to use for ray hits</param>
    /// <returns></returns>
    public static RaycastHit2D RaycastIgnoreSelf(Vector2 origin, Vector2 direction, GameObject selfObjectRoot, ContactFilter2D filter) {
        Raycast(origin, direction, filter);
        return FindFirstRayHitIgnoreSelf(selfObjectRoot);
    }

    /// <summary>
    /// Get the overlaps of the collder.
    /// </summary>
    /// <returns>All overlapped colliders. This will not be sorted.</returns>
    public static List<Collider2D> OverlapCollider(Collider2D collider) {
        Physics2D.OverlapCollider(collider, noFilter, overlapResults);
        return overlapResults;
    }

    /// <summary>
    /// Get the overlaps of the collder.
    /// </summary>
    /// <param name="filter">set layer masks and if should ignore triggers</param>
    /// <returns>All overlapped colliders. This will not be sorted.</returns>
    public static List<Collider2D> OverlapCollider(Collider2D collider, ContactFilter2D filter) {
        Physics2D.OverlapCollider(collider, filter, overlapResults);
        return overlapResults;
    }

    /// <summary>
    /// Sorts the results by distance in ascending order, so the results[0] is the closest object
    /// </summary>
    public static void SortRaycastsByDistance() {
        // List.Sort is not stable, so hits at equal distance may swap places.
        raycastResults.Sort(rayHitComparer);
    }

    /// <summary>
    /// Returns the first raycast hit NOT OF THIS OBJECT
    /// !! Will return default struct if no valid hits !!
    /// Results NEED to be sorted for this to work correctly.
    /// Call SortRaycastsByDistance
    /// </summary>
    /// <param name="selfRigidbody">the rigidbody of the object "self"</param>
    /// <returns>Closest raycast hit that does not collide with self. if this has no .collider: it means all hits 
    public static RaycastHit2D FindFirstRayHitIgnoreSelf(Rigidbody2D selfRigidbody) {
        // The scan keeps the nearest non-self hit across the whole list, so it doesn't depend on
        // list order; ties keep the earlier index. With no such hit it returns default, whose
        // collider is null.
        float maxDistance = float.MaxValue;
        int smallestIndex = -1;
        for (int i = 0; i < raycastResults.Count; i++) {
            RaycastHit2D curHit = raycastResults[i];
            if (curHit.distance < maxDistance) {
                if (curHit.rigidbody != selfRigidbody) {
                    maxDistance = curHit.distance;
                    smallestIndex = i;
                }
            }

        }

        if (smallestIndex == -1) {
            return default;
        }
        return raycastResults[smallestIndex];
    }

    /// <summary>
    /// Returns the first raycast hit NOT OF THIS OBJECT
    /// If this has no .collider: it means all hits 
    /// !! Will return default struct if no valid hits !! 
    /// Results NEED to be sorted for this to work correctly.
    /// Call SortRaycastsByDistance
    /// </summary>
    /// <param name="selfObjectRoot">the transform.root.gameObject of the object you wish to ignore hits from.</param>
    /// <returns>Closest raycast hit that does not collide with self</returns>
    public static RaycastHit2D FindFirstRayHitIgnoreSelf(GameObject selfObjectRoot) {
        float maxDistance = float.MaxValue;
        int smallestIndex = -1;
        for (int i = 0; i < raycastResults.Count; i++) {
            RaycastHit2D curHit = raycastResults[i];
            if (curHit.distance < maxDistance) {
                // Hits are compared by their root GameObject, so any child of selfObjectRoot
                // counts as self.
                if (curHit.transform.root.gameObject != selfObjectRoot) {
                    maxDistance = curHit.distance;
                    smallestIndex = i;
                }
            }

        }

        if (smallestIndex == -1) {
            return default;
        }
        return raycastResults[smallestIndex];
    }

    /// <summary>
    /// Gets the first closest raycast hit's index in the raycastResults list that does not belong to the GameObject's tree you pass as root.
    /// Results NEED to be sorted for this to work correctly.
    /// Call SortRaycastsByDistance
    /// </summary>
    /// <param name="root">The transform root of the GameObject you wish to ignore</param>
    /// <returns>the index of the raycastResults which hit a valid object. To get the hit data, do raycastResults[i], -1 means all were invalid</returns>
    public static int GetClosestNonselfRayHitIndex(Transform root) {
        // Unlike FindFirstRayHitIgnoreSelf, this returns the first match in list order, so it
        // relies on the list being sorted by distance.
        for (int i = 0; i < raycastResults.Count; i++) {
            if (raycastResults[i].transform.root != root) {
                return i;
            }
        }

        // no valid one hit
        return -1;
    }

    /// <summary>
    /// Gets the first closest raycast hit in the raycastResults list. Not associated with your object
    /// Results NEED to be sorted for this to work correctly.
    /// Call SortRaycastsByDistance
    /// </summary>
    /// <param name="root">The transform root of the GameObject you wish to ignore</param>
    /// <returns>the raycastResults which hit a valid object. If this has no .collider, then all hits were of the caller gameobject</returns>
    public static RaycastHit2D GetClosestNonselfRayHit(Transform root) {
        // Also takes the first match in list order, so sort first.
        for (int i = 0; i < raycastResults.Count; i++) {
            RaycastHit2D hit = raycastResults[i];
            if (hit.transform.root != root) {
                return raycastResults[i];
            }
        }
        return default;
    }

    /// <summary>
    /// Takes a list of GameObjects and fills it with only unique values. 
    /// </summary>
    /// <param name="outputList">The list that will be overridden with unqiue values from inputList</param>
    /// <param name="inputList">The list which contains Collider2Ds to sift through to find the root GameObjects unique GameObject</param>
    public static void FilterOnlyUniqueObjects(List<GameObject> outputList, List<Collider2D> inputList) {
        // Contains is a linear search, which makes this quadratic in the number of colliders.
        // Output keeps first-seen order.
        outputList.Clear();
        foreach (var collider in inputList) {
            GameObject obj = collider.transform.root.gameObject;
            if (!outputList.Contains(obj)) {
                outputList.Add(obj);
            }
        }
    }

    // If you wish to not allocate memory, but still get a list of unique objects.
    public static HashSet<GameObject> ListUniqueObjects(List<Collider2D> inputList) {
        // Returns the shared buffer, which the next call clears. HashSet order is not defined.
        objectHashBuffer.Clear();
        foreach (var collider in inputList) {
            GameObject obj = collider.transform.root.gameObject;
            objectHashBuffer.Add(obj);
        }
        return objectHashBuffer;
    }

    private static int CompareRayHits(RaycastHit2D a, RaycastHit2D b) {
        // The sign of the float difference is used instead of casting it to int, which would
        // truncate. Example: 0.3 - 0.1 cast to int would be 0 and treat the hits as equal.
        return Math.Sign(a.distance - b.distance);        
    }
}
