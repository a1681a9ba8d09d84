/*
 * Builds a start step and a "~end" finish step for a remove objective, wrapping each removal in a
 * collect so the shared collect info, auto option and fail option can be reused.
 */
using System;
using UnityEngine;

public class QuestStepRemove {
	
	public QuestStepRemove ()
	{
		
	}

	public static void Create(QuestXml.RemoveStep removeXml, Quest quest){
		var removes = removeXml.removes;
		var collects = new QuestXml.Collect[removes.Length];
		for(int i = 0; i < removes.Length; i++){
			collects[i] = new QuestXml.Collect(removes[i]);
		}
		var collectInfo = QuestXml.CollectInfo.Convert(collects);

		var start = QuestStepFinish.CreateStartStep(removeXml);
		var finish = QuestStepFinish.CreateFinishStep(removeXml);
		QuestStepFinish.CreateDialogs(start, finish, removeXml.dialogs);

		var closeOption = removeXml.options[0];
		var closeAdvancement = QuestStepFinish.CreateClose(closeOption.text);
		var autoAdvancement = QuestStepFinish.CreateAuto(finish.id, collects);
		var failAdvancement = QuestStepFinish.CreateFail(start.id, collects);

		var rewards = QuestStepFinish.CreateRewards(removeXml.drawables);
		// The closing option carries the removes themselves followed by any rewards; with no
		// rewards it carries only the removes.
		closeOption.nodes = rewards != null ? Helper.AppendArray<QuestXml.NodeOption> (removes, rewards.ToArray()) : removes;
		rewards = null;

		// The same drawables feed the start step as Display entries and the finish step as Award
		// copies.
		QuestStepFinish.CreateStartDrawables(start, removeXml.drawables);
		
		start.info = new QuestXml.Info();
		start.info.nodes = collectInfo;
		start.options = new QuestXml.Option[]{autoAdvancement, closeAdvancement};
		
		QuestStepFinish.CreateOptionals(start, start.dialogs[0] as QuestXml.DialogOptions);

		QuestStepFinish.CreateFinishDrawables(finish, removeXml.drawables);
		
		finish.info = new QuestXml.Info();
		finish.info.nodes = collectInfo;
		// The finish step lists the fail option, which targets the start id, before the closing
		// option.
		finish.options = new QuestXml.Option[]{failAdvancement, closeOption};
		
		QuestStepFinish.CreateOptionals(finish, finish.dialogs[0] as QuestXml.DialogOptions);

		quest.CreateStep(start);
		quest.CreateStep(finish);
	}
}
