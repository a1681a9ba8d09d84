using UnityEngine;

/// <summary>
/// Turns the view by the delta its input gives: the body about its up axis, the head up or down.
/// </summary>
public class InputLook : MonoBehaviour {
	public Transform body;
	public Transform head;

	protected virtual Vector2 GetDelta(out bool update, out float deltaTime) {
		update = false;
		deltaTime = 0;
		return Vector2.zero;
	}

	protected void UpdateInput() {
		bool update;
		float deltaTime;
		Vector2 delta = GetDelta(out update, out deltaTime);
		if (update) {
			body.Rotate(0, delta.x, 0);
			head.Rotate(-delta.y, 0, 0);
		}
	}
}
