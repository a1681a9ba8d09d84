/// <summary>
/// Holds while a controller is connected.
/// </summary>
public class QuestConditionJoystick : QuestCondition {
	public QuestConditionJoystick(QuestXml.Condition xml, Quest quest) : base(xml, quest) {
	}

	public override bool CheckCondition() {
		return ControllerCheck.hasController;
	}
}
