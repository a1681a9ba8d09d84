using System;
using UnityEngine;

/// <summary>
/// Small helpers the game's scripts share.
/// </summary>
public static class Helper {
	/// <summary>
	/// Destroys the object's children, at the end of the frame or, when immediate, at once.
	/// </summary>
	public static void DestroyChildren(GameObject go, bool immediate = false) {
		foreach (Transform child in go.transform) {
			if (immediate) {
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			} else {
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	public static T ParseEnum<T>(string value) {
		return (T)Enum.Parse(typeof(T), value);
	}
}
