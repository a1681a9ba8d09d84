using UnityEngine;

/// <summary>
/// When its checkbox becomes checked, sends the function, with its value, to the receiver.
/// </summary>
public class UIRadioEvent : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName;
	public string value;

	void OnActivate(bool isChecked) {
		if (isChecked && eventReceiver != null) {
			eventReceiver.SendMessage(functionName, value);
		}
	}
}
