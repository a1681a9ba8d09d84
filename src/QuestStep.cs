/*
 * Builds a runtime quest step from XML and adds conditions; the first condition that currently
 * passes takes part in info, start, verification, persistence, activation and clearing, alongside
 * the base node behaviour. A step with no id only logs a warning, as does a step with no options
 * anywhere whose id is not "#end". CreateEnd makes a terminal "#end" step with a single "#close"
 * option.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using com.quavarex.i18n;

public class QuestStep : QuestStepNode {
	public string id;
	protected List<QuestCondition> conditions;

	public QuestStep(){

	}

	public QuestStep(QuestXml.Step stepXml, Quest quest) : base(stepXml, quest){
		bool runtime = false;
		if(stepXml.conditions != null){
			conditions = new List<QuestCondition>();
			foreach(var xml in stepXml.conditions){
				// Joystick and Standalone conditions are kept only when their id is "Any"; other
				// ids of these types are dropped without a warning.
				if(xml.type == "Joystick"){
					if(xml.id == "Any")
						conditions.Add(new QuestConditionJoystick(xml, quest));
				} else if(xml.type == "Standalone"){
					if(xml.id == "Any")
						conditions.Add(new QuestConditionStandalone(xml, quest));
				} else
					conditions.Add(new QuestCondition(xml, quest));
				// Any condition that carries options marks the step as able to progress.
				runtime = runtime || xml.options != null;
			}
		}
		if(!string.IsNullOrEmpty(stepXml.id)){
			this.id = stepXml.id;
			runtime = runtime || stepXml.options != null || this.id == "#end";
			if(!runtime) Debug.LogWarning("QUEST STEP: Cannot progress quest " + quest.title + " step " + id);
		} else
			Debug.LogWarning("QUEST STEP: Step has no id in " + quest.title);
		
		// Rebuilds the drawables with the same call the base constructor already made.
		this.drawables = QuestDrawableColumn.Create(stepXml, Helper.ParseEnum<SheetTitle>(quest.npc));
	}
				
	public static QuestStep CreateEnd(Quest quest){
		var end = new QuestStep();
		end.id = "#end";
		end.options = new List<QuestOption>();
		end.options.Add(new QuestOption("#close", quest));
		return end;
	}

	public override void CreateInfo (GameObject parent = null)
	{
		base.CreateInfo (parent);
		if(conditions != null){
			foreach(var condition in conditions){
				// Only the first condition that currently passes adds its info, and the method
				// returns right after it.
				if(condition.CheckCondition()){
					condition.CreateInfo(parent);
					return;
				}
			}
		}
	}

	public override void Start(){
		if(conditions != null){
			foreach(var condition in conditions){
				if(condition.CheckCondition()){
					condition.Start();
					break;
				}
			}
		}
		base.Start();
	}

	public override bool Verify(){
		if(conditions != null){
			foreach(var condition in conditions){
				// Conditions that do not currently pass are ignored; a passing one that fails
				// verification fails the whole step before any option is checked.
				if(condition.CheckCondition() && !condition.Verify()){
					return false;
				}
			}
		}
		return base.Verify();
	}

	public override void ShowPersists(){
		if(conditions != null){
			foreach(var condition in conditions){
				if(condition.CheckCondition()){
					condition.ShowPersists();
					break;
				}
			}
		}
		base.ShowPersists ();
	}

	public override void OnDestroy(){
		base.OnDestroy ();
		if(conditions != null){
			foreach(var condition in conditions){
				// Every condition is torn down, whether it passes or not.
				condition.OnDestroy();
			}
		}
	}

	public override void Activate(){
		var manager = QuestManager.instance;
		// Resets the camera, text content and options before the chosen condition and the base
		// activation draw the step.
		manager.SetCamera(false);
		manager.DisableTextContent();
		manager.ResetOptions();
		if(conditions != null){
			foreach(var condition in conditions){
				if(condition.CheckCondition()){
					condition.Activate();
					break;
				}
			}
		}
		base.Activate();
		if(manager.WindowOpen()){
			manager.ResizePanel();
			manager.ResizePanel();
		}
	}

	public override void ClearPersist(){
		// Runs on QuestManager's coroutine runner and waits for the end of the frame, so clearing
		// happens after the current frame renders.
		QuestManager.instance.StartCoroutine(_ClearPersist());
	}

	IEnumerator _ClearPersist() {
		yield return new WaitForEndOfFrame();
		if(conditions != null){
			foreach(var condition in conditions){
				if(condition.CheckCondition()){
					condition.ClearPersist();
					break;
				}
			}
		}
		base.ClearPersist();
	}
}
