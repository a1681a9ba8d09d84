/// <summary>
/// Moves the quest back by itself once what its nodes ask no longer holds.
/// </summary>
public class QuestOptionFail : QuestOption {
	public QuestOptionFail(QuestXml.Option xml, Quest quest) : base(xml, quest) {
		target = xml.fail;
	}

	public override bool Verify() {
		return !Activate();
	}

	public override bool Activate() {
		if (!Holds()) {
			quest.GoTo(target);
			return true;
		}
		return false;
	}

	public override void ActivateButton() {
	}
}
