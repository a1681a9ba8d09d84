/*
 * Static helpers used by the collect, consume, craft, kill and remove builders to turn one XML
 * step into a start step and a finish step with "~end" appended to its id. The builders call them
 * in this order: create both steps, route the dialogs, build options and rewards, fill the
 * drawables, then apply the dialog overrides through CreateOptionals once info, drawables and
 * options exist. The constructor ignores its arguments.
 */
using System.Collections.Generic;

public class QuestStepFinish : QuestStep {
	
	public QuestStepFinish (QuestXml.FinishStep stepXml, Quest quest)
	{
	
	}

	public static QuestXml.Step CreateStartStep(QuestXml.FinishStep stepXml){
		// Reserves one slot fewer than the XML dialog count, leaving room for every dialog except
		// a single Finish.
		return new QuestXml.Step(){id = stepXml.id, dialogs = new QuestXml.Dialog[stepXml.dialogs.Length-1]};
	}

	public static QuestXml.Step CreateFinishStep(QuestXml.FinishStep stepXml){
		return new QuestXml.Step(){id = stepXml.id+"~end", dialogs = new QuestXml.Dialog[1]};
	}

	public static void CreateDialogs(QuestXml.Step start, QuestXml.Step finish, QuestXml.Dialog[] dialogs){
		int i = 0;
		foreach(var dialog in dialogs){
			// Intro and Desc dialogs fill the start slots in order; a Finish fills the single
			// finish slot, and a later Finish overwrites an earlier one.
			if(dialog is QuestXml.Intro || dialog is QuestXml.Desc)
				start.dialogs[i++] = dialog;
			else if(dialog is QuestXml.Finish)
				finish.dialogs[0] = dialog;
		}
	}

	public static QuestXml.Option CreateClose(string text){
		return new QuestXml.Option(){text = text, to = "#close"};
	}

	public static QuestXml.Option CreateAuto(string auto, QuestXml.NodeOption[] options){
		// Puts an Attention node in front of the given nodes, so two collects yield Attention, c1,
		// c2.
		return new QuestXml.Option(){auto = auto, nodes = Helper.AppendArray<QuestXml.NodeOption>(new QuestXml.NodeOption[]{new QuestXml.Attention()}, options)};
	}

	public static QuestXml.Option CreateFail(string fail, QuestXml.NodeOption[] options){
		return new QuestXml.Option(){fail = fail, nodes = options};
	}

	protected static void CreateDrawableCount(QuestXml.Step step, QuestXml.Node[] nodes, QuestXml.Node[] extra){
		int count = 0;
		if(nodes != null)
			count += nodes.Length;
		if(extra != null)
			count += extra.Length;
		// When both lists are null or empty, step.drawables stays unset and CreateDrawables writes
		// nothing.
		if(count > 0)
			step.drawables = new QuestXml.NodeDrawable[count];
	}
	
	protected static void CreateDrawables(QuestXml.Step step, QuestXml.NodeDrawable[] nodes, QuestXml.NodeDrawable[] extra, string type){
		if(step.drawables != null){
			int index = 0;
			// Extra drawables take the leading slots, and the node drawables follow them.
			if(extra != null)
				ProcessDrawables(step, extra, ref index, type);
			if(nodes != null)
				ProcessDrawables(step, nodes, ref index, type);
		}
	}

	private static void ProcessDrawables(QuestXml.Step step, QuestXml.NodeDrawable[] nodes, ref int index, string type){
		foreach(var drawable in nodes){
			// Null entries are skipped, which leaves trailing slots null.
			if(drawable != null){
				// The type is set on the shared source object before cloning, so the source keeps
				// the last type written; other drawables are stored by reference.
				if(drawable is QuestXml.RewardDisplay){
					(drawable as QuestXml.RewardDisplay).type = type;
					step.drawables[index++] = drawable.Clone() as QuestXml.NodeDrawable;
				} else
					step.drawables[index++] = drawable;
			}
		}
	}

	public static void CreateStartDrawables(QuestXml.Step start, QuestXml.NodeDrawable[] nodes, QuestXml.NodeDrawable[] extra = null){
		CreateDrawableCount(start, nodes, extra);
		CreateDrawables(start, nodes, extra, "Display");
	}

	public static void CreateFinishDrawables(QuestXml.Step finish, QuestXml.NodeDrawable[] nodes, QuestXml.NodeDrawable[] extra = null){
		CreateDrawableCount(finish, nodes, extra);
		CreateDrawables(finish, nodes, extra, "Award");
	}

	/// <summary>
	/// Append runs before replace, so replacing a part discards anything append just added to it.
	/// </summary>
	public static void CreateOptionals(QuestXml.Step step, QuestXml.DialogOptions dialog){
		if(dialog.append != null){
			if(dialog.append.info != null){
				step.info.nodes = Helper.AppendArray (step.info.nodes, dialog.append.info.nodes);
			}
			if(dialog.append.drawables != null){
				step.drawables = Helper.AppendArray (step.drawables, dialog.append.drawables);
			}
			if(dialog.append.options != null)
				step.options = Helper.AppendArray (step.options, dialog.append.options);
		}
		if(dialog.replace != null){
			if(dialog.replace.info != null)
				step.info.nodes = dialog.replace.info.nodes;
			if(dialog.replace.drawables != null)
				step.drawables = dialog.replace.drawables;
			if(dialog.replace.options != null)
				step.options = dialog.replace.options;
		}
	}

	/// <summary>
	/// Returns null rather than an empty list when nodes is null or empty, and callers test for
	/// that before assigning.
	/// </summary>
	public static List<QuestXml.Reward> CreateRewards (QuestXml.Node[] nodes){
		List<QuestXml.Reward> rewards = null;
		if(nodes != null && nodes.Length > 0){
			rewards = new List<QuestXml.Reward> ();
			foreach (var drawable in nodes){
				if (drawable is QuestXml.RewardDisplay)
					rewards.AddRange ((drawable as QuestXml.RewardDisplay).FindRewards ());
			}
		}
		return rewards;
	}
}
