using UnityEngine;

public class Pause : MonoBehaviour {

	/// <summary>
	/// Toggles the TouchControl on this same object; the object must carry one or the lookup
	/// returns null.
	/// </summary>
	void PauseGame()
	{
		TouchControl script = gameObject.GetComponent<TouchControl>();
		script.enabled = false;
	}


	void ResumeGame()
	{
		TouchControl script = gameObject.GetComponent<TouchControl>();
		script.enabled = true;
	}
}
