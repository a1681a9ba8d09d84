/// <summary>
/// Moves the quest on by itself once what its nodes ask holds.
/// </summary>
public class QuestOptionAuto : QuestOption {
	public QuestOptionAuto(QuestXml.Option xml, Quest quest) : base(xml, quest) {
		target = xml.auto;
	}

	public override bool Verify() {
		return !Activate();
	}

	public override bool Activate() {
		if (Holds()) {
			quest.GoTo(target);
			return true;
		}
		return false;
	}

	public override void ActivateButton() {
	}
}
