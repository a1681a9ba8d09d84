using UnityEngine;

/// <summary>
/// What the player rides, if anything.
/// </summary>
public static class PlayerMounted {
	public static GameObject mounted;

	public static bool isMounted {
		get { return mounted != null; }
	}

	public static void UnMount() {
		if (mounted != null) {
			mounted.SendMessage("UnMount");
		}
	}
}
