/*
 * Declares a MonoBehaviour with no members, so adding it to a GameObject contributes only its
 * type.
 */
using UnityEngine;

public class SceneFolder : MonoBehaviour {
}
