// Stand-in for the NGUI UI library's touch input and dragging (UICamera, UIDraggablePanel,
// UIDraggableCamera): a small working replacement, written from the game's calls.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public class MouseOrTouch {
		public Vector2 delta;
	}

	public static MouseOrTouch currentTouch;
}

/// <summary>Moves its contents along its scale axes while pressed and dragged, or scrolled.</summary>
public class UIDraggablePanel : MonoBehaviour {
	public Vector3 scale = new Vector3(0, 1, 0);
	public float scrollWheelFactor;
	bool pressed;

	public void Press(bool pressed) { this.pressed = pressed; }

	public void Drag() {
		if (pressed && UICamera.currentTouch != null) Move(UICamera.currentTouch.delta);
	}

	public void Scroll(float delta) { Move(Vector3.one * delta * scrollWheelFactor); }

	void Move(Vector3 delta) { transform.localPosition += Vector3.Scale(delta, scale); }

	/// <summary>Lays the scrollbars over the contents; the stand-in shows none.</summary>
	public virtual void UpdateScrollbars(bool recalculateBounds) { }
}

/// <summary>Moves its camera against the drag while pressed, and along the scroll.</summary>
public class UIDraggableCamera : MonoBehaviour {
	public Vector2 scale = Vector2.one;
	public float scrollWheelFactor;
	bool pressed;

	public void Press(bool pressed) { this.pressed = pressed; }

	public void Drag(Vector2 delta) {
		if (pressed) transform.localPosition -= (Vector3)new Vector2(delta.x * scale.x, delta.y * scale.y);
	}

	public void Scroll(float delta) { transform.localPosition += (Vector3)scale * delta * scrollWheelFactor; }
}
