/// <summary>
/// What a step shows while the condition holds: its own dialogs, drawables, info and options.
/// </summary>
public class QuestCondition : QuestStepNode {
	public QuestCondition(QuestXml.Condition xml, Quest quest) : base(xml, quest) {
	}

	public virtual bool CheckCondition() {
		return true;
	}
}
