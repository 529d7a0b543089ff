// A stand-in for Unity (no engine): objects in one scene, their components and transforms, the main
// camera and layers. Nothing is drawn; a GameObject is in the scene from its creation to DestroyImmediate.
namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class Object
    {
        public string name { get; set; }

        public HideFlags hideFlags { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and its children are left out, while Unity
            // also clones components and the whole hierarchy below the object.
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.position = source.transform.position;
            foreach (Component component in source.components)
            {
                if (component is not Transform)
                {
                    // The copy is shallow, so reference fields are shared with the source's
                    // component, while Unity copies serialized fields.
                    var clone = (Component)component.MemberwiseClone();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }

            return copy as T;
        }

        public static void DestroyImmediate(Object obj)
        {
            // Children stay in the scene, and a component passed here is not removed, unlike
            // Unity, which destroys both.
            GameObject.scene.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new();

        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Itself, then its children depth first
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeSelf)
            {
                return default;
            }

            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found != null)
                {
                    return found;
                }

                found = child.GetComponentInChildren<T>(includeInactive);
            }

            return found;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new();

        /// <summary>
        /// This is a plain stored value, so moving a parent does not move its children, unlike
        /// Unity's world position.
        /// </summary>
        public Vector3 position { get; set; }

        public Transform parent { get; private set; }

        public Transform root => parent == null ? this : parent.root;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    // An orthographic camera: the world height it shows is twice orthographicSize
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main =>
            GameObject.scene.Find(obj => obj.activeSelf && obj.tag == "MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(
                center.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                center.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                center.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new()
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
        };

        private int mask;

        // Unity's built-in layers, and the next free user layer (from 6) for each other name
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = layers.Count + 1;
                layers[layerName] = layer;
            }

            return layer;
        }

        public static implicit operator int(LayerMask mask) => mask.mask;

        public static implicit operator LayerMask(int intVal) => new() { mask = intVal };
    }
}
