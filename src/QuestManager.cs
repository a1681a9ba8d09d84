using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Runs the quest the player took from an NPC in the quest window: the step's text, drawables, info
/// and option buttons. "#close" closes the window; the quest goes on at its step, and is done once
/// closed at "#end". The step each quest is at is kept in the character's prefs.
/// </summary>
public class QuestManager : MonoBehaviour {
	public static QuestManager instance;

	public bool showWindow = true;
	public bool activateOptions = true;
	public UILabel questContent;
	public UILabel drawablesContent;
	public UILabel infoContent;
	public UILabel tracker;
	public GameObject window;
	public GameObject textPanel;
	public GameObject questCamera;
	public UITable optionsTable;
	public GameObject optionTemplate;
	public Quest quest;

	readonly Dictionary<GameObject, Action> actions = new Dictionary<GameObject, Action>();

	void Awake() {
		instance = this;
	}

	void Update() {
		if (quest != null && quest.current != null) {
			quest.current.Verify();
		}
	}

	/// <summary>
	/// The NPC's part: takes up the quest of the file where the character left it.
	/// </summary>
	public void StartQuest(TextAsset file) {
		var taken = new Quest((QuestXml)new XmlSerializer(typeof(QuestXml)).Deserialize(new StringReader(file.text)));
		string at = CharPrefs.Current().GetString("Quest " + taken.title, taken.steps[0].id);
		if (at != "#end") {
			quest = taken;
			SetCamera(true);
			quest.GoTo(at);
		}
	}

	/// <summary>
	/// Keeps the step the quest is at; "#close" closes the window.
	/// </summary>
	public void Progress(Quest quest, string id) {
		if (id != "#close") {
			CharPrefs.Current().SetString("Quest " + quest.title, id);
			return;
		}
		window.SetActive(false);
		SetCamera(false);
		if (quest.current.id == "#end") {
			this.quest = null;
		}
	}

	public void Save() {
		CharPrefs.Current().Save();
	}

	public void SetCamera(bool on) {
		if (questCamera != null) {
			questCamera.SetActive(on);
		}
	}

	public void ShowTextContent() {
		textPanel.SetActive(true);
	}

	public void DisableTextContent() {
		textPanel.SetActive(false);
	}

	public void ShowPanel() {
		window.SetActive(true);
	}

	public bool WindowOpen() {
		return window.activeSelf;
	}

	public void ResizePanel() {
		optionsTable.Reposition();
	}

	public void ResetOptions() {
		Helper.DestroyChildren(optionsTable.gameObject, true);
		actions.Clear();
	}

	/// <summary>
	/// A button with the text, which runs the action when clicked.
	/// </summary>
	public void AddOption(string text, Action action) {
		GameObject button = Instantiate(optionTemplate);
		button.name = "option " + optionsTable.transform.childCount;
		button.transform.parent = optionsTable.transform;
		button.SetActive(true);
		button.GetComponent<UILabel>().text = text;
		var message = button.GetComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "OnOption";
		actions[button] = action;
	}

	void OnOption(GameObject button) {
		actions[button]();
	}
}
