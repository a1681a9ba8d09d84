using UnityEngine;

/// <summary>
/// Whether a game controller is connected, as the controller's manager tells each frame.
/// </summary>
public class ControllerCheck : MonoBehaviour {
	public static bool hasController;
	public MogaManager moga;

	void Update() {
		hasController = moga.connected;
	}
}
