using UnityEngine;

/// <summary>
/// Whether a game controller is connected.
/// </summary>
public class ControllerCheck : MonoBehaviour {
	public static bool hasController;
}
