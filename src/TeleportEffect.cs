using System;
using UnityEngine;

/// <summary>
/// A teleport's effect; OnTeleport is told when the player is teleported.
/// </summary>
public class TeleportEffect : MonoBehaviour {
	public static event Action OnTeleport;

	void OnEnable() {
		if (OnTeleport != null) {
			OnTeleport();
		}
	}
}
