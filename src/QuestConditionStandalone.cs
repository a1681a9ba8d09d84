/// <summary>
/// Holds while no controller is connected.
/// </summary>
public class QuestConditionStandalone : QuestCondition {
	public QuestConditionStandalone(QuestXml.Condition xml, Quest quest) : base(xml, quest) {
	}

	public override bool CheckCondition() {
		return !ControllerCheck.hasController;
	}
}
