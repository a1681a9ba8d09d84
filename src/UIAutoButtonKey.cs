using UnityEngine;

/// <summary>
/// A button reached by the pad or the arrow keys: each way names the button it moves to. The
/// default-selected button is selected when it starts.
/// </summary>
public class UIAutoButtonKey : MonoBehaviour {
	public static UIAutoButtonKey currentDefault;

	public UIAutoButtonKey upTarget;
	public UIAutoButtonKey downTarget;
	public UIAutoButtonKey leftTarget;
	public UIAutoButtonKey rightTarget;
	public bool defaultSelected;

	void Start() {
		if (defaultSelected) {
			currentDefault = this;
			UICamera.selectedObject = gameObject;
		}
	}

	/// <summary>
	/// Moves the selection to the target that way, if there is one.
	/// </summary>
	public void ActivateKey(KeyCode key) {
		UIAutoButtonKey target = key == KeyCode.UpArrow ? upTarget : key == KeyCode.DownArrow ? downTarget : key == KeyCode.LeftArrow ? leftTarget : key == KeyCode.RightArrow ? rightTarget : null;
		if (target != null) {
			UICamera.selectedObject = target.gameObject;
			UICustomCursor.SetPosition(target.gameObject);
		}
	}
}
