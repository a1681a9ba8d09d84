using System.Collections.Generic;

/// <summary>
/// A quest from an NPC: its steps, built from its file, and the step it is at. Moving to "#close"
/// closes the quest window, leaving the quest at its step.
/// </summary>
public class Quest {
	public string title;
	public string npc;
	public List<QuestStep> steps = new List<QuestStep>();
	public QuestStep current;

	public Quest(QuestXml xml) {
		title = xml.title;
		npc = xml.npc;
		foreach (var step in xml.steps) {
			if (step is QuestXml.CollectStep) {
				QuestStepCollect.Create((QuestXml.CollectStep)step, this);
			} else if (step is QuestXml.ConsumeStep) {
				QuestStepConsume.Create((QuestXml.ConsumeStep)step, this);
			} else if (step is QuestXml.CraftStep) {
				QuestStepCraft.Create((QuestXml.CraftStep)step, this);
			} else if (step is QuestXml.KillStep) {
				QuestStepKill.Create((QuestXml.KillStep)step, this);
			} else if (step is QuestXml.RemoveStep) {
				QuestStepRemove.Create((QuestXml.RemoveStep)step, this);
			} else {
				CreateStep(step);
			}
		}
		steps.Add(QuestStep.CreateEnd(this));
	}

	public void CreateStep(QuestXml.Step stepXml) {
		steps.Add(new QuestStep(stepXml, this));
	}

	/// <summary>
	/// Leaves the current step for the one with the id, and shows it.
	/// </summary>
	public void GoTo(string id) {
		if (id == "#close") {
			QuestManager.instance.Progress(this, id);
			return;
		}
		if (current != null) {
			current.OnDestroy();
			current.ClearPersist();
		}
		current = steps.Find(step => step.id == id);
		QuestManager.instance.Progress(this, id);
		if (current != null) {
			current.Start();
			current.Activate();
			current.ShowPersists();
			current.CreateInfo();
		}
	}
}
