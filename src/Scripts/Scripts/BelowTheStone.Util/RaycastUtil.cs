using UnityEngine;

public static class RaycastUtil {
    private static RaycastHit2D[] hits = new RaycastHit2D[raycastBufferSize];
    private const int raycastBufferSize = 100;
    /// <param name="layerMask"> Negative 5 is used by Unity's Physics2D as the default: do not remove this negation!!!!</param>
    public static T GetHitObject<T>(Vector2 origin, Vector2 direction, float distance, int layerMask = -5) {
        int numHits = Physics2D.RaycastNonAlloc(origin, direction, hits, distance, layerMask);

        for (int i = 0; i < numHits; i++) {
            var transformHit = hits[i].transform.GetComponent<T>();
            if (transformHit != null) {
                return transformHit;
            }
        }

        return default;
    }
}
