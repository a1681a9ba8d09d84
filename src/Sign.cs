using UnityEngine;

/// <summary>
/// A sign placed in the world, showing its text.
/// </summary>
public class Sign : MonoBehaviour {
	public UILabel label;

	public void ChangeText(string text) {
		label.text = text;
	}
}
