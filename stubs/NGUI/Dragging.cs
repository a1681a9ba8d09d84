// Stand-in for the NGUI UI library's touch input and dragging (UICamera, UIDraggablePanel,
// UIDraggableCamera): a small working replacement, written from the game's calls.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public class MouseOrTouch {
		public Vector2 delta;
	}

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static GameObject selectedObject;
	public static UIPanel currentSelected;
	public static Camera currentCamera;
}

/// <summary>Springs its object's local position toward the target.</summary>
public class SpringPanel : MonoBehaviour {
	public Vector3 target;
	public float strength = 10;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update() {
		Vector3 next = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
		if ((next - target).magnitude < 0.01f) {
			next = target;
			enabled = false;
		}
		UIPanel.Offset(gameObject, next - transform.localPosition);
	}
}

/// <summary>Moves its contents along its scale axes while pressed and dragged, or scrolled.</summary>
public class UIDraggablePanel : MonoBehaviour {
	public Vector3 scale = new Vector3(0, 1, 0);
	public float scrollWheelFactor;
	public float momentumAmount = 35;
	public Vector3 currentMomentum;
	bool pressed;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool isMoving { get { return pressed || currentMomentum.magnitude > 0.0001f; } }

	public void Press(bool pressed) { this.pressed = pressed; }

	public void Drag() {
		if (pressed && UICamera.currentTouch != null) Move(UICamera.currentTouch.delta);
	}

	public void Scroll(float delta) { Move(Vector3.one * delta * scrollWheelFactor); }

	void Move(Vector3 delta) { UIPanel.Offset(gameObject, Vector3.Scale(delta, scale)); }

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
