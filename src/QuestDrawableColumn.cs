using System.Linq;

/// <summary>
/// A step's drawables, a line each, shown in the quest window and kept on the HUD's quest tracker.
/// </summary>
public class QuestDrawableColumn {
	static QuestDrawableColumn persisting;
	readonly string text;

	QuestDrawableColumn(QuestXml.NodeDrawable[] drawables) {
		text = string.Join("\n", drawables.Where(d => d != null).Select(d => d.Text()));
	}

	/// <summary>
	/// Null when the step draws nothing.
	/// </summary>
	public static QuestDrawableColumn Create(QuestXml.StepContents stepXml, SheetTitle sheet) {
		return stepXml.drawables == null || stepXml.drawables.Length == 0 ? null : new QuestDrawableColumn(stepXml.drawables);
	}

	public void Activate() {
		QuestManager.instance.drawablesContent.text = text;
	}

	public void ShowPersists() {
		persisting = this;
		QuestManager.instance.tracker.text = text;
	}

	/// <summary>
	/// Clears the tracker unless another column has been shown there since.
	/// </summary>
	public void ClearPersist() {
		if (persisting == this) {
			QuestManager.instance.tracker.text = "";
		}
	}
}
