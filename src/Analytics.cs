using UnityEngine;

/// <summary>
/// The game's analytics events, written to the log.
/// </summary>
public static class Analytics {
	public static void LogEvent(string name, params string[] parameters) {
		Debug.Log("Analytics: " + name + " " + string.Join(", ", parameters));
	}
}
