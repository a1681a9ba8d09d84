/*
 * Turns a craft step into start and finish steps by treating each craft as a collect with a
 * matching recipe, then reusing the shared QuestStepFinish helpers. A centered row of the recipes
 * is added to the start step's drawables. With fewer than two recipes, the first RewardDisplay is
 * also shown in that row as a "Display" clone and removed from the general list for the start
 * step. It is then put back as an "Award" clone before the finish drawables are built.
 */
using System;
using UnityEngine;
using System.Linq;

public class QuestStepCraft {

	public QuestStepCraft ()
	{
		
	}

	public static void Create(QuestXml.CraftStep craftXml, Quest quest){
		var crafts = craftXml.crafts;
		var collects = new QuestXml.Collect[crafts.Length];
		var recipes = new QuestXml.Recipe[crafts.Length];
		for(int i = 0; i < crafts.Length; i++){
			collects[i] = new QuestXml.Collect(crafts[i].name, 0, crafts[i].count);
			recipes[i] = new QuestXml.Recipe(crafts[i].name, crafts[i].type);
		}
		// The info nodes list the collect info first, then the recipes.
		var nodes = Helper.AppendArray<QuestXml.NodeDrawable>(QuestXml.CollectInfo.Convert(collects), recipes);

		var start = QuestStepFinish.CreateStartStep(craftXml);
		var finish = QuestStepFinish.CreateFinishStep(craftXml);
		QuestStepFinish.CreateDialogs(start, finish, craftXml.dialogs);

		var closeOption = craftXml.options[0];
		var closeAdvancement = QuestStepFinish.CreateClose(closeOption.text);
		var autoAdvancement = QuestStepFinish.CreateAuto(finish.id, collects);
		var failAdvancement = QuestStepFinish.CreateFail(start.id, collects);

		var container = new QuestXml.Row();
		container.align = "Center";
		container.drawables = recipes;
		QuestXml.RewardDisplay reward = null;
		int index = 0;
		if(craftXml.drawables != null){
			var rewards = QuestStepFinish.CreateRewards(craftXml.drawables);
			if(rewards != null){ 
				closeOption.nodes = QuestStepFinish.CreateRewards(craftXml.drawables).ToArray();
				
				if(recipes.Length < 2){
					for(; index < craftXml.drawables.Length; index++){
						var drawable = craftXml.drawables[index];
						if(drawable is QuestXml.RewardDisplay){
							reward = drawable.Clone() as QuestXml.RewardDisplay;
							reward.type = "Display";
							container.drawables = Helper.AppendArray (recipes, new QuestXml.NodeDrawable[]{reward});
							// Nulling this slot keeps the reward out of the start step's own
							// drawables, because ProcessDrawables skips null entries.
							craftXml.drawables[index] = null;
							break;
						}
					}
				}
			}
		}

		QuestStepFinish.CreateStartDrawables(start, craftXml.drawables, new QuestXml.NodeDrawable[]{container});

		start.info = new QuestXml.Info();
		start.info.nodes = nodes;
		start.options = new QuestXml.Option[]{autoAdvancement, closeAdvancement};
		
		QuestStepFinish.CreateOptionals(start, start.dialogs[0] as QuestXml.DialogOptions);

		if(reward != null){
			reward = reward.Clone() as QuestXml.RewardDisplay;
			reward.type = "Award";
			// Refills the slot with an Award copy so the finish step lists the reward;
			// craftXml.drawables stays changed after this method returns.
			craftXml.drawables[index] = reward;
		}

		QuestStepFinish.CreateFinishDrawables(finish, craftXml.drawables);

		finish.info = new QuestXml.Info();
		finish.info.nodes = nodes;
		finish.options = new QuestXml.Option[]{failAdvancement, closeOption};

		QuestStepFinish.CreateOptionals(finish, finish.dialogs[0] as QuestXml.DialogOptions);

		quest.CreateStep(start);
		quest.CreateStep(finish);
	}
}
