/*
 * Extension helpers that find a GameObject's root or its outermost ancestor below a
 * SceneFolder-tagged object. They also find components anywhere under the root and return world
 * positions.
 */
using UnityEngine;

public static class UnitySuperHelperExtensions
{
	public static GameObject GetRootObject(this Transform someTransform)
	{
		return someTransform.root.gameObject;
	}
	public static GameObject GetRootObject(this GameObject someGameObject)
	{
		return someGameObject.transform.root.gameObject;
	}
	public static GameObject GetRootObject(this MonoBehaviour someMono)
	{
		return someMono.transform.root.gameObject;
	}
	public static GameObject GetRootObject(this Component someComponent)
	{
		return someComponent.transform.root.gameObject;
	}
	public static GameObject GetRootObject(this ref RaycastHit2D rayHit)
	{
		return rayHit.transform.root.gameObject;
	}
	
	/// <summary>
	/// Climbs parents until there is none or the parent is tagged SceneFolder. An object inside a
	/// folder yields the folder's direct child, and an unparented object yields itself.
	/// </summary>
	public static GameObject GetRootObject_ConsiderFolder(this GameObject someGameObject)
	{
		var myTransf = someGameObject.transform;
		while (true)
		{
			var parent = myTransf.parent;
			if(parent == null || parent.CompareTag("SceneFolder")) break;
			myTransf = parent;
		}

		return myTransf.gameObject;
	}

	/// <summary>
	/// Searches from the hierarchy root and includes inactive objects, so a matching component
	/// anywhere in the hierarchy can be returned; the result is null when none exists.
	/// </summary>
	public static TComponent FindMainComponentInObject<TComponent>(this GameObject someObject)
	{
		return someObject.transform.root.GetComponentInChildren<TComponent>(true);
	}

	public static TComponent FindMainComponentInObject<TComponent>(this MonoBehaviour someComponent)
	{
		return someComponent.transform.root.GetComponentInChildren<TComponent>(true);
	}

	public static Vector3 ObjectPosition(this MonoBehaviour someMono)
	{
		return someMono.transform.position;
	}
	
	public static Vector3 ObjectPosition(this GameObject someObject)
	{
		return someObject.transform.position;
	}
}
