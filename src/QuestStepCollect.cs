/*
 * Expands a collect step from XML into two quest steps that share the collect info nodes. The
 * start step gets an option whose auto target is the "~end" finish id, plus a close button. The
 * finish step gets a fail option pointing back to the start id, plus the closing option carrying
 * the rewards.
 */
using System;
using UnityEngine;

public class QuestStepCollect {

	public QuestStepCollect ()
	{
		
	}

	public static void Create(QuestXml.CollectStep collectXml, Quest quest){
		var collects = collectXml.collects;
		var collectInfo = QuestXml.CollectInfo.Convert(collects);

		var start = QuestStepFinish.CreateStartStep(collectXml);
		var finish = QuestStepFinish.CreateFinishStep(collectXml);
		QuestStepFinish.CreateDialogs(start, finish, collectXml.dialogs);

		// Only the first XML option is used; its text labels the start step's close button, and
		// the option itself closes the finish step.
		var closeOption = collectXml.options[0];
		var closeAdvancement = QuestStepFinish.CreateClose(closeOption.text);
		var autoAdvancement = QuestStepFinish.CreateAuto(finish.id, collects);
		var failAdvancement = QuestStepFinish.CreateFail(start.id, collects);

		var rewards = QuestStepFinish.CreateRewards(collectXml.drawables);
		// Rewards found in the drawables replace the closing option's nodes.
		if(rewards != null) closeOption.nodes = rewards.ToArray();
		rewards = null;
		
		QuestStepFinish.CreateStartDrawables(start, collectXml.drawables);

		start.info = new QuestXml.Info();
		start.info.nodes = collectInfo;
		start.options = new QuestXml.Option[]{autoAdvancement, closeAdvancement};

		QuestStepFinish.CreateOptionals(start, start.dialogs[0] as QuestXml.DialogOptions);

		QuestStepFinish.CreateFinishDrawables(finish, collectXml.drawables);

		finish.info = new QuestXml.Info();
		finish.info.nodes = collectInfo;
		finish.options = new QuestXml.Option[]{failAdvancement, closeOption};

		QuestStepFinish.CreateOptionals(finish, finish.dialogs[0] as QuestXml.DialogOptions);

		quest.CreateStep(start);
		quest.CreateStep(finish);
	}
}
