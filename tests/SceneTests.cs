using System;
using System.Collections.Generic;
using System.Linq;
using BelowTheStone;
using BelowTheStone.Util;
using UnityEngine;
using Xunit;

// Each test builds its scene, and takes it out again when it ends
public class SceneTests : IDisposable
{
    /// <summary>
    /// All rays here run along +x from the origin.
    /// </summary>
    private static readonly Vector2 Right = new(1f, 0f);

    private readonly List<GameObject> made = new();

    /// <summary>
    /// Registers every object for cleanup in Dispose. A null parent leaves the object at the root
    /// of the scene.
    /// </summary>
    private GameObject Make(string name, float x = 0f, int layer = 0, GameObject parent = null)
    {
        var obj = new GameObject(name) { layer = layer };
        obj.transform.position = new Vector3(x, 0f, 0f);
        obj.transform.SetParent(parent?.transform);
        made.Add(obj);
        return obj;
    }

    public void Dispose()
    {
        made.ForEach(GameObject.DestroyImmediate);
    }

    [Fact]
    public void GameObjectPool()
    {
        // The pool starts with one object, yet two spawns give two distinct objects, so the pool
        // is expected to make more when it runs out.
        GameObject prefab = Make("Bat");
        prefab.AddComponent<SceneFolder>();
        var pool = new ObjectPool(prefab, 1);

        GameObject first = pool.SpawnObject();
        GameObject second = pool.SpawnObject();
        // The pool made these clones, not Make, so they are added by hand for Dispose to destroy.
        made.AddRange(new[] { first, second });
        Assert.NotSame(first, second);
        Assert.Equal("Bat(Clone)", first.name);
        // Each clone gets its own copy of the prefab's components, and each copy's gameObject
        // points back at its clone.
        Assert.NotSame(prefab.GetComponent<SceneFolder>(), first.GetComponent<SceneFolder>());
        Assert.Same(first, first.GetComponent<SceneFolder>().gameObject);
        Assert.True(second.activeSelf);
        Assert.Equal(HideFlags.None, second.hideFlags);

        // A returned object is deactivated and hidden from the hierarchy, and the next spawn
        // reuses it. Returning an object the pool never spawned, here the prefab, throws
        // ArgumentException.
        pool.ReturnObject(first);
        Assert.False(first.activeSelf);
        Assert.Equal(HideFlags.HideInHierarchy, first.hideFlags);
        Assert.Same(first, pool.SpawnObject());
        Assert.Throws<ArgumentException>(() => pool.ReturnObject(prefab));
    }

    [Fact]
    public void MouseToWorld()
    {
        // Worked example: orthographic size 50 shows 100 world units of height, and the 200x100
        // screen makes the width 200. The mouse at (150,75) is viewport (0.75,0.75), which is 0.25
        // of each side from the centre. That gives (+50,+25), and from the camera at (10,5) the
        // world point is (60,30).
        Screen.width = 200;
        Screen.height = 100;
        GameObject eye = Make("Main Camera");
        eye.tag = "MainCamera";
        eye.transform.position = new Vector3(10f, 5f, -10f);
        eye.AddComponent<Camera>().orthographicSize = 50f;
        Input.mousePosition = new Vector3(150f, 75f, 0f);

        Assert.Equal(new Vector2(60f, 30f), CameraUtil.GetMouseInWorld());
        Assert.Equal(new Vector2(0.75f, 0.75f), CameraUtil.GetMouseInViewport());
    }

    [Fact]
    public void PhysicsQueries()
    {
        // Along the ray from the player: its own trigger hitbox, a wall, an enemy's hitbox, a UI button
        GameObject player = Make("Player");
        var body = player.AddComponent<Rigidbody2D>();
        var playerBox = player.AddComponent<BoxCollider2D>();
        // The hitbox is a trigger child of the player on the Hitbox layer. Box colliders here sit
        // at x = 0, 0, 3, 6 and 9.
        GameObject hitbox = Make("Hitbox", 0f, LayerMask.NameToLayer("Hitbox"), player);
        hitbox.AddComponent<BoxCollider2D>().isTrigger = true;
        GameObject wall = Make("Wall", 3f, LayerMask.NameToLayer("Level"));
        var wallBox = wall.AddComponent<BoxCollider2D>();
        GameObject enemy = Make("Enemy", 6f, LayerMask.NameToLayer("Hitbox"));
        enemy.AddComponent<BoxCollider2D>().isTrigger = true;
        Make("Button", 9f, LayerMask.NameToLayer("UI")).AddComponent<BoxCollider2D>();

        Vector2 origin = new(0f, 0f);
        // Sorting the names makes the checks ignore the order in which hits come back.
        string[] Names(ContactFilter2D filter) =>
            PhysUtil.Raycast(origin, Right, filter).Select(hit => hit.collider.gameObject.name).OrderBy(n => n).ToArray();
        // noTriggers drops the two trigger hitboxes. Each layer filter keeps its own layers:
        // Hitbox; Hitbox with Level for melee; Level alone; or UI alone.
        Assert.Equal(new[] { "Button", "Enemy", "Hitbox", "Player", "Wall" }, Names(PhysUtil.useTriggers));
        Assert.Equal(new[] { "Button", "Player", "Wall" }, Names(PhysUtil.noTriggers));
        Assert.Equal(new[] { "Enemy", "Hitbox" }, Names(PhysUtil.hitboxFilter));
        Assert.Equal(new[] { "Enemy", "Hitbox", "Wall" }, Names(PhysUtil.meleeRaycastFilter));
        Assert.Equal(new[] { "Wall" }, Names(PhysUtil.levelColliderFilter));
        Assert.Equal(new[] { "Button" }, Names(PhysUtil.uiFilter));
        // A ray of length 2 stops short of the wall's near edge at 2.5.
        Assert.Empty(PhysUtil.Raycast(origin, Right, PhysUtil.levelColliderFilter, 2f));

        // The 7-unit ray reaches the player, the hitbox, the wall and the enemy, but not the
        // button at 8.5. Sorting with no arguments reorders the very list held in hits, so this
        // overload returns a list the helper keeps. Distances are 0 for the two colliders the
        // origin is inside, and 2.5 and 5.5 for the near edges of the boxes at 3 and 6.
        List<RaycastHit2D> hits = PhysUtil.Raycast(origin, Right, 7f);
        PhysUtil.SortRaycastsByDistance();
        Assert.Equal(new[] { 0f, 0f, 2.5f, 5.5f }, hits.Select(hit => hit.distance));
        // The player and its child hitbox take indices 0 and 1, so the closest hit not belonging
        // to the player is index 2, the wall.
        Assert.Equal(2, PhysUtil.GetClosestNonselfRayHitIndex(player.transform));
        Assert.Same(wall.transform, PhysUtil.GetClosestNonselfRayHit(player.transform).transform);
        // RaycastIgnoreSelf takes the body or the GameObject to skip. With hitboxFilter, the
        // player's own hitbox is skipped and the enemy is hit. A ray upward hits nothing else and
        // gives a hit with no collider.
        Assert.Same(wallBox, PhysUtil.RaycastIgnoreSelf(origin, Right, body).collider);
        Assert.Same(wallBox, PhysUtil.RaycastIgnoreSelf(origin, Right, player).collider);
        Assert.Same(enemy.transform, PhysUtil.RaycastIgnoreSelf(origin, Right, player, PhysUtil.hitboxFilter).transform);
        Assert.Null(PhysUtil.RaycastIgnoreSelf(origin, new Vector2(0f, 1f), body).collider);

        // The player's box overlaps only its own trigger child, so a filter without triggers finds
        // nothing.
        Assert.Same(hitbox, PhysUtil.OverlapCollider(playerBox).Single().gameObject);
        Assert.Empty(PhysUtil.OverlapCollider(playerBox, PhysUtil.noTriggers));

        List<Collider2D> colliders = PhysUtil.Raycast(origin, Right, 7f).Select(hit => hit.collider).ToList();
        var roots = new List<GameObject>();
        // Each collider maps to its root object without repeats, in order of first appearance. The
        // hitbox's root is the player, so four colliders give three roots.
        PhysUtil.FilterOnlyUniqueObjects(roots, colliders);
        Assert.Equal(new[] { player, wall, enemy }, roots);
        Assert.Equal(3, PhysUtil.ListUniqueObjects(colliders).Count);
    }

    [Fact]
    public void ComponentUnderRay()
    {
        // The ghost at 1.5 has a BoxCollider2D too. It is not returned because its layer is left
        // out of the raycast, so the wall is the first match. A ray of length 2 ends before the
        // wall's edge at 2.5.
        Make("Ghost", 1.5f, LayerMask.NameToLayer("Ignore Raycast")).AddComponent<BoxCollider2D>();
        var wallBox = Make("Wall", 3f).AddComponent<BoxCollider2D>();
        Vector2 origin = new(0f, 0f);

        Assert.Same(wallBox, RaycastUtil.GetHitObject<BoxCollider2D>(origin, Right, 10f));
        Assert.Null(RaycastUtil.GetHitObject<Camera>(origin, Right, 10f));
        Assert.Null(RaycastUtil.GetHitObject<BoxCollider2D>(origin, Right, 2f));
    }

    [Fact]
    public void SceneObjectHelpers()
    {
        // Hierarchy: folder, tagged SceneFolder, then bat, then wing. The wing is inactive, which
        // checks that the lookups still work on inactive objects.
        GameObject folder = Make("Enemies");
        folder.tag = "SceneFolder";
        GameObject bat = Make("Bat", 2f, parent: folder);
        GameObject wing = Make("Wing", 2.5f, parent: bat);
        var marker = wing.AddComponent<SceneFolder>();
        Component box = wing.AddComponent<BoxCollider2D>();
        wing.SetActive(false);

        Assert.Same(folder, wing.transform.GetRootObject());
        Assert.Same(folder, wing.GetRootObject());
        Assert.Same(folder, marker.GetRootObject());
        Assert.Same(folder, box.GetRootObject());
        // The folder-aware lookup stops below a SceneFolder-tagged object and returns the bat. A
        // folder asked about itself returns itself.
        Assert.Same(bat, wing.GetRootObject_ConsiderFolder());
        Assert.Same(folder, folder.GetRootObject_ConsiderFolder());
        Assert.Same(box, bat.FindMainComponentInObject<BoxCollider2D>());
        Assert.Same(marker, marker.FindMainComponentInObject<SceneFolder>());
        // ObjectPosition returns the world position of the object's transform.
        Assert.Equal(new Vector3(2f, 0f, 0f), bat.ObjectPosition());
        Assert.Equal(new Vector3(2.5f, 0f, 0f), marker.ObjectPosition());

        // The wing is reactivated so its collider is hit. The ray starts inside the wing box, and
        // that hit's root is still the folder.
        wing.SetActive(true);
        RaycastHit2D hit = PhysUtil.Raycast(new Vector2(2.5f, 0f), Right).Single();
        Assert.Same(folder, hit.GetRootObject());
    }

    [Fact]
    public void ChildComponentList()
    {
        GameObject hotbar = Make("Hotbar");
        var slots = new List<BoxCollider2D>();
        for (var i = 0; i < 3; i++)
        {
            slots.Add(Make("Slot", i, parent: hotbar).AddComponent<BoxCollider2D>());
        }

        // The lister collects the child components when it is made. A child added later shows up
        // only after UpdateComponents.
        var lister = new ComponentLister<BoxCollider2D>(hotbar.transform);
        Assert.Equal(slots, lister.Components);
        Assert.Same(slots[1], lister.GetComponent(1));

        slots.Add(Make("Slot", 3f, parent: hotbar).AddComponent<BoxCollider2D>());
        Assert.Equal(3, lister.Components.Count);
        lister.UpdateComponents();
        Assert.Equal(slots, lister.Components);
    }
}
