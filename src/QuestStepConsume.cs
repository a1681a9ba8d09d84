/*
 * Splits a consume step from XML into a start step and a "~end" finish step, and both share the
 * consume info nodes. The start step pairs an auto option targeting the finish id with a close
 * button. Unlike the collect variant, the finish step offers only the closing option, with no fail
 * option leading back.
 */
using System;
using UnityEngine;

public class QuestStepConsume {
	
	public QuestStepConsume ()
	{
	
	}
	
	public static void Create(QuestXml.ConsumeStep consumeXml, Quest quest){
		var consumes = consumeXml.consumes;
		var consumeInfo = QuestXml.ConsumeInfo.Convert(consumes);

		var start = QuestStepFinish.CreateStartStep(consumeXml);
		var finish = QuestStepFinish.CreateFinishStep(consumeXml);
		QuestStepFinish.CreateDialogs(start, finish, consumeXml.dialogs);

		var closeOption = consumeXml.options[0];
		var closeAdvancement = QuestStepFinish.CreateClose(closeOption.text);
		var autoAdvancement = QuestStepFinish.CreateAuto(finish.id, consumes);

		var rewards = QuestStepFinish.CreateRewards(consumeXml.drawables);
		// The first XML option carries any rewards found in the drawables and closes the finish
		// step.
		if(rewards != null) closeOption.nodes = rewards.ToArray();
		rewards = null;

		QuestStepFinish.CreateStartDrawables(start, consumeXml.drawables);
		
		start.info = new QuestXml.Info();
		start.info.nodes = consumeInfo;
		start.options = new QuestXml.Option[]{autoAdvancement, closeAdvancement};
		
		QuestStepFinish.CreateOptionals(start, start.dialogs[0] as QuestXml.DialogOptions);

		QuestStepFinish.CreateFinishDrawables(finish, consumeXml.drawables);
		
		finish.info = new QuestXml.Info();
		finish.info.nodes = consumeInfo;
		finish.options = new QuestXml.Option[]{closeOption};
		
		QuestStepFinish.CreateOptionals(finish, finish.dialogs[0] as QuestXml.DialogOptions);

		quest.CreateStep(start);
		quest.CreateStep(finish);
	}
}
