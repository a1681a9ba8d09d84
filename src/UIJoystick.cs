using UnityEngine;

/// <summary>
/// The on-screen stick: dragging moves its position, up to 1 from the centre; letting go returns
/// it.
/// </summary>
public class UIJoystick : MonoBehaviour {
	public Vector2 position;
	public float radius = 100;

	void OnDrag(Vector2 delta) {
		position += delta / radius;
		if (position.magnitude > 1) {
			position = position.normalized;
		}
	}

	void OnPress(bool pressed) {
		if (!pressed) {
			OnDisable();
		}
	}

	public void OnDisable() {
		position = Vector2.zero;
	}
}
