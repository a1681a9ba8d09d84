using System.Linq;
using UnityEngine;

/// <summary>
/// A step's info rows, such as the progress of a collect.
/// </summary>
public class QuestInfo {
	readonly QuestXml.Info info;

	public QuestInfo(QuestXml.Info info, Quest quest) {
		this.info = info;
	}

	/// <summary>
	/// Shows the rows on the label, else on the parent's, else in the quest window.
	/// </summary>
	public void Activate(UILabel label, GameObject parent) {
		label = label ?? (parent != null ? parent.GetComponent<UILabel>() : QuestManager.instance.infoContent);
		label.text = string.Join("\n", (info.nodes ?? new QuestXml.NodeDrawable[0]).Select(n => n.Text()));
	}
}
