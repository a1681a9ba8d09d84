using UnityEngine;

/// <summary>
/// The game's state and its windows (tag "Settings").
/// </summary>
public class Inventory : MonoBehaviour {
	public static Inventory Instance;

	/// <summary>
	/// While the game is paused, the world stands still.
	/// </summary>
	public static bool isPaused;

	/// <summary>
	/// The window open over the game, if any.
	/// </summary>
	public GameObject openWindow;

	/// <summary>
	/// The gem store's window.
	/// </summary>
	public GameObject diamondStore;

	void Awake() {
		Instance = this;
	}

	public void ShowMoreDiamond() {
		GameMode();
		openWindow = diamondStore;
		diamondStore.SetActive(true);
	}

	/// <summary>
	/// Closes the open window, back to play.
	/// </summary>
	public void GameMode() {
		if (openWindow != null) {
			openWindow.SetActive(false);
		}
		openWindow = null;
	}
}
