/*
 * Base quest step node that holds localized intro and description texts keyed by language, along
 * with the step's options, drawables and info. It drives them when the step starts, activates,
 * verifies, persists or is destroyed. The first activation shows the intro with option buttons;
 * later activations show the description before activating the options.
 */
using UnityEngine;
using System.Collections.Generic;
using com.quavarex.i18n;

public class QuestStepNode {
	protected Dictionary<string, string> intro, desc;
	protected QuestDrawableColumn drawables;
	protected QuestInfo info;
	protected Quest quest;
	protected List<QuestOption> options = new List<QuestOption>();

	public bool showIntro = true;

	protected QuestStepNode(){

	}

	public QuestStepNode(QuestXml.StepContents stepXml, Quest quest){
		this.quest = quest;
		if(stepXml.dialogs != null){
			foreach(var dialog in stepXml.dialogs){
				if(dialog is QuestXml.Intro){
					if(intro == null) intro = new Dictionary<string, string>();
					// A later dialog in the same language overwrites the earlier text.
					intro[dialog.lang] = Helper.TrimText(dialog.text);
				} else if(dialog is QuestXml.Desc){
					if((dialog as QuestXml.Desc).intro == null) {
						if(desc == null) desc = new Dictionary<string, string>();
						desc[dialog.lang] = Helper.TrimText(dialog.text);
					} else {
						if(desc == null) desc = new Dictionary<string, string>();
						// A Desc with intro set copies the intro text for its language, so an
						// Intro in that language must come earlier in the dialogs.
						desc[dialog.lang] = intro[dialog.lang];
					}
				} else if(dialog is QuestXml.Finish) {
					if(desc == null) desc = new Dictionary<string, string>();
					desc[dialog.lang] = Helper.TrimText(dialog.text);
				}
			}
		}

		if(stepXml.options != null){
			foreach(var option in stepXml.options){
				// fail takes precedence over auto, and auto over to; an option with none of these
				// is only logged as a warning.
				if(!string.IsNullOrEmpty(option.fail))
					options.Add(new QuestOptionFail(option, quest));
				else if(!string.IsNullOrEmpty(option.auto))
					options.Add(new QuestOptionAuto(option, quest));
				else if(!string.IsNullOrEmpty(option.to))
					options.Add(new QuestOption(option, quest));
				else{
					Debug.LogWarning("QUEST OPTION: Invalid option advancement in quest " + quest.title);
				}
			}
		} 
		
		drawables = QuestDrawableColumn.Create(stepXml, Helper.ParseEnum<SheetTitle>(quest.npc));

		if(stepXml.info != null)
			info = new QuestInfo(stepXml.info, quest);
	}

	public virtual void CreateInfo(GameObject parent = null){
		if(info != null){
			info.Activate(null, parent);
		}
	}

	public virtual void Start(){
		foreach(var option in options){
			option.Start();
		}
	}

	public virtual void Restart(){
		foreach(var option in options){
			option.Restart();
		}
	}

	public virtual void OnDestroy(){
		foreach(var option in options){
			option.OnDestroy();
		}
	}

	public virtual bool Verify(){
		foreach(var option in options){
			if(!option.Verify()){
				return false;
			}
		}
		return true;
	}

	public virtual void ShowPersists(){
		if(drawables != null){
			drawables.ShowPersists();
		}
	}

	public virtual void Activate(){
		QuestManager manager = QuestManager.instance;

		if(drawables != null){
			drawables.Activate();
		}
		// With the window hidden, the texts are skipped and the options activate directly.
		if(manager.showWindow){
			if(intro != null && showIntro){
				// Clearing showIntro makes the next activation move on to the description.
				showIntro = false;
				ShowContent(manager, intro, ActivateButtons);
			} else if(desc != null){
				ShowContent(manager, desc, ActivateOptions);
			} else ActivateOptions();
		}
		else ActivateOptions();
	}

	void ShowContent(QuestManager manager, Dictionary<string, string> info, System.Action ActivateAction){
		var shortCulture = T.currentLanguage.ToString();
		// Falls back to the "N" entry when the current language has no text.
		string text = info.ContainsKey(shortCulture) ? info[shortCulture] : info["N"];
		
		var translated = T.translate(Helper.ParseEnum<SheetTitle>(quest.npc), text);
		// An empty translation falls back to the raw text.
		manager.questContent.text = string.IsNullOrEmpty(translated) ? text : translated;
		
		// The options are activated before the text and panel are shown.
		ActivateAction();
		
		manager.ShowTextContent();
		manager.ShowPanel();
	}

	protected void ActivateOptions(){
		if(QuestManager.instance.activateOptions){
			foreach(var option in options){
				// Stops at the first option whose Activate returns true.
				if(option.Activate()){
					break;
				}
			}
		}
	}

	protected void ActivateButtons(){
		if(QuestManager.instance.activateOptions){
			foreach(var option in options){
				// Every option's button is activated, with no stop at the first true result as in
				// ActivateOptions.
				option.ActivateButton();
			}
		}
	}

	public virtual void ClearPersist(){
		if(drawables != null){
			drawables.ClearPersist();
		}
	}

}
