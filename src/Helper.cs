using System;
using System.Linq;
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

	/// <summary>
	/// The text without the indentation of its lines and the blank lines around it.
	/// </summary>
	public static string TrimText(string text) {
		return string.Join("\n", (text ?? "").Trim().Split('\n').Select(line => line.Trim()));
	}

	public static T[] AppendArray<T>(T[] first, T[] second) {
		return (first ?? new T[0]).Concat(second ?? new T[0]).ToArray();
	}

	/// <summary>
	/// Waits the seconds of play, not counting the time the game is paused.
	/// </summary>
	public static System.Collections.IEnumerator WaitForSecondsWithPause(float seconds) {
		for (float waited = 0; waited < seconds; waited += Inventory.isPaused ? 0 : Time.deltaTime) {
			yield return null;
		}
	}

	/// <summary>
	/// Where the main camera looks.
	/// </summary>
	public static Ray GetCameraRay() {
		Transform camera = Camera.main.transform;
		return new Ray(camera.position, camera.forward);
	}

	public static T ParseEnum<T>(string value) {
		return (T)Enum.Parse(typeof(T), value);
	}
}
