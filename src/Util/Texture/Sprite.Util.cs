/*
 * Exposes Unity's non-public Sprite.GetSecondaryTexture as an extension method by binding it once,
 * through reflection, to an open-instance delegate.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class SpriteUtil
{
	public static Texture GetSecondaryTexture(this Sprite sprite, int index)
	{
		return GetSecondaryTextureCached(sprite, index);
	}
	/// <summary>
	/// This is created during type initialization, so if the method is missing, the first call
	/// fails with a TypeInitializationException.
	/// </summary>
	private static readonly GetSecondaryTextureDelegate GetSecondaryTextureCached =
		(GetSecondaryTextureDelegate)Delegate.CreateDelegate(typeof(GetSecondaryTextureDelegate),
			typeof(Sprite).GetMethod("GetSecondaryTexture", BindingFlags.Instance | BindingFlags.NonPublic) ??
			throw new Exception(
				"Unity has changed/removed the internal method Sprite.GetSecondaryTexture")
		);
	private delegate Texture2D GetSecondaryTextureDelegate(Sprite sprite, int index);
}
