/*
 * Holds asset folder path strings. WallTilesPath builds on ArtPath, which already ends with a
 * slash.
 */
using UnityEngine;

public class EditorPaths {
    public const string ArtPath = "Assets/Below The Stone/Art/";
    public const string EntityPrefabsPath = "Assets/Below The Stone/Entities";
    public const string WallTilesPath = ArtPath + "Wall Tiles";
}
