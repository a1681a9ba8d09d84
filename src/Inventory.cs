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

	/// <summary>
	/// The window shown on death, its text, and its respawn button or, after a game over, its
	/// new-game button.
	/// </summary>
	public GameObject diePanel;
	public UILabel dieText;
	public GameObject respawnButton;
	public GameObject newGameButton;

	public LockedRows playerLockedRows;
	public FlyController flight;
	public ElevatorButtons ElevatorButtons;

	void Awake() {
		Instance = this;
	}

	public void ShowMoreDiamond() {
		GameMode();
		openWindow = diamondStore;
		diamondStore.SetActive(true);
	}

	public bool isWindowOpen() {
		return openWindow != null && openWindow.activeSelf;
	}

	void DiePanel(string text) {
		GameMode();
		openWindow = diePanel;
		diePanel.SetActive(true);
		dieText.text = text;
	}

	void OverrideDiePanelButton() {
		respawnButton.SetActive(false);
		newGameButton.SetActive(true);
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
