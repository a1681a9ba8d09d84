using UnityEngine;

/// <summary>
/// An on-screen direction button, pressed while touched.
/// </summary>
public class CrossController : MonoBehaviour {
	public bool pressed;

	void OnPress(bool isPressed) {
		pressed = isPressed;
	}
}
