/*
 * Converts the mouse position into world or viewport coordinates using Camera.main. The cam
 * property returns Camera.main as it was when the class was first used.
 */
using UnityEngine;

public static class CameraUtil {
    public static Camera cam { get { return camera; } }
    private static Camera camera;
    static CameraUtil() {
        camera = Camera.main;
    }

    public static Vector2 GetMouseInWorld() {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public static Vector2 GetMouseInViewport() {
        return Camera.main.ScreenToViewportPoint(Input.mousePosition);
    }
}
