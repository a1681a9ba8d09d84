/*
 * Builds a start step and a "~end" finish step for a kill objective, and both share the kill info
 * nodes. The start step offers an auto option toward the finish id plus a close button. The finish
 * step offers only the first XML option, loaded with the rewards, and has no fail path.
 */
using System;
using UnityEngine;

public class QuestStepKill {
	
	public QuestStepKill ()
	{
		
	}
	
	public static void Create(QuestXml.KillStep killXml, Quest quest){
		var kills = killXml.kills;
		var killInfo = QuestXml.KillInfo.Convert(kills);
		
		var start = QuestStepFinish.CreateStartStep(killXml);
		var finish = QuestStepFinish.CreateFinishStep(killXml);
		QuestStepFinish.CreateDialogs(start, finish, killXml.dialogs);
		
		var closeOption = killXml.options[0];
		var closeAdvancement = QuestStepFinish.CreateClose(closeOption.text);
		var autoAdvancement = QuestStepFinish.CreateAuto(finish.id, kills);

		var rewards = QuestStepFinish.CreateRewards(killXml.drawables);
		if(rewards != null) closeOption.nodes = rewards.ToArray();
		rewards = null;

		// The same source drawables are built as Display entries for the start step, then as Award
		// entries for the finish step.
		QuestStepFinish.CreateStartDrawables(start, killXml.drawables);
		
		start.info = new QuestXml.Info();
		start.info.nodes = killInfo;
		start.options = new QuestXml.Option[]{autoAdvancement, closeAdvancement};
		
		QuestStepFinish.CreateOptionals(start, start.dialogs[0] as QuestXml.DialogOptions);

		QuestStepFinish.CreateFinishDrawables(finish, killXml.drawables);
		
		finish.info = new QuestXml.Info();
		finish.info.nodes = killInfo;
		finish.options = new QuestXml.Option[]{closeOption};
		
		QuestStepFinish.CreateOptionals(finish, finish.dialogs[0] as QuestXml.DialogOptions);
		
		quest.CreateStep(start);
		quest.CreateStep(finish);
	}
}
