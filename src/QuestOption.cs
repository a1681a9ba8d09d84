/// <summary>
/// An option of a quest step: a button that moves the quest to its target, giving what its nodes
/// give.
/// </summary>
public class QuestOption {
	protected Quest quest;
	protected string text;
	protected string target;
	protected QuestXml.NodeOption[] nodes = new QuestXml.NodeOption[0];

	public QuestOption(QuestXml.Option xml, Quest quest) : this(xml.to, quest) {
		text = xml.text;
		nodes = xml.nodes ?? nodes;
	}

	public QuestOption(string target, Quest quest) {
		this.target = target;
		this.quest = quest;
	}

	public virtual void Start() {
		foreach (var node in nodes) {
			node.Start();
		}
	}

	public virtual void Restart() {
		Start();
	}

	public virtual void OnDestroy() {
	}

	/// <summary>
	/// Whether the step still stands; an option that moves the quest returns false.
	/// </summary>
	public virtual bool Verify() {
		return true;
	}

	/// <summary>
	/// Offers the option; true when it moved the quest at once.
	/// </summary>
	public virtual bool Activate() {
		QuestManager.instance.AddOption(text, Choose);
		return false;
	}

	/// <summary>
	/// Offers the option's button while the intro shows; it goes on to the description.
	/// </summary>
	public virtual void ActivateButton() {
		QuestManager.instance.AddOption(text, quest.current.Activate);
	}

	protected bool Holds() {
		foreach (var node in nodes) {
			if (!node.Holds()) {
				return false;
			}
		}
		return true;
	}

	protected void Choose() {
		foreach (var node in nodes) {
			node.Apply();
		}
		quest.GoTo(target);
	}
}
