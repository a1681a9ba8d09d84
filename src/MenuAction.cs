using UnityEngine;

/// <summary>
/// The main menu's handlers for the delete question over the world list.
/// </summary>
public class MenuAction : MonoBehaviour {
	public GameObject question;
	public GameObject worldList;

	/// <summary>
	/// Hides the question, back to the world list.
	/// </summary>
	void HideQuestion() {
		question.SetActive(false);
		worldList.SetActive(true);
	}

	/// <summary>
	/// Hides the question while the exception panel shows instead of the list.
	/// </summary>
	void HideQuestionEx() {
		question.SetActive(false);
		worldList.SetActive(false);
	}
}
