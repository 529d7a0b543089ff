/*
 * Fills hotbarKeys so that index i holds the key Alpha0 plus i. This covers the number-row keys 0
 * through 9.
 */
using UnityEngine;

public static class HotbarUtil {
    public static readonly KeyCode[] hotbarKeys;
    static HotbarUtil() {
        hotbarKeys = new KeyCode[10];
        for (int i = 0; i < 10; i++) {
            hotbarKeys[i] = (KeyCode)((int)KeyCode.Alpha0 + i);
        }
    }
}
