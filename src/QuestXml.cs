using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A quest file: its title, the NPC who gives it, and its steps. A plain step shows its dialogs,
/// drawables, info and options; a collect, consume, craft, kill or remove step is expanded by its
/// builder into a start step and a "~end" finish step. What a step shows is drawn as text.
/// </summary>
[XmlRoot("quest")]
public class QuestXml {
	[XmlAttribute] public string title;
	[XmlAttribute] public string npc;

	[XmlElement("step", typeof(Step)), XmlElement("collect", typeof(CollectStep)), XmlElement("consume", typeof(ConsumeStep)),
	 XmlElement("craft", typeof(CraftStep)), XmlElement("kill", typeof(KillStep)), XmlElement("remove", typeof(RemoveStep))]
	public Step[] steps;

	public class Node {
		public Node Clone() {
			return (Node)MemberwiseClone();
		}
	}

	/// <summary>
	/// Something a step shows.
	/// </summary>
	public class NodeDrawable : Node {
		public virtual string Text() {
			return "";
		}
	}

	/// <summary>
	/// Something an option asks for (it holds or not) or does when chosen.
	/// </summary>
	public class NodeOption : Node {
		public virtual void Start() {
		}

		public virtual bool Holds() {
			return true;
		}

		public virtual void Apply() {
		}
	}

	public class Dialog {
		[XmlAttribute] public string lang = "N";
		[XmlText] public string[] texts;

		public string text {
			get { return texts == null ? null : string.Concat(texts); }
		}
	}

	/// <summary>
	/// The parts of a step that a dialog appends to or replaces.
	/// </summary>
	public class Parts {
		public Info info;
		[XmlElement("row", typeof(Row)), XmlElement("recipe", typeof(Recipe)), XmlElement("rewards", typeof(RewardDisplay))]
		public NodeDrawable[] drawables;
		[XmlElement("option")] public Option[] options;
	}

	public class DialogOptions : Dialog {
		public Parts append;
		public Parts replace;
	}

	public class Intro : DialogOptions {
	}

	public class Desc : DialogOptions {
		/// <summary>
		/// Set when the description is the intro's text.
		/// </summary>
		[XmlAttribute] public string intro;
	}

	public class Finish : DialogOptions {
	}

	public class StepContents {
		[XmlElement("intro", typeof(Intro)), XmlElement("desc", typeof(Desc)), XmlElement("finish", typeof(Finish))]
		public Dialog[] dialogs;
		[XmlElement("option")] public Option[] options;
		[XmlElement("row", typeof(Row)), XmlElement("recipe", typeof(Recipe)), XmlElement("rewards", typeof(RewardDisplay))]
		public NodeDrawable[] drawables;
		public Info info;
	}

	/// <summary>
	/// What a step shows when its type holds: Joystick with a controller, Standalone without.
	/// </summary>
	public class Condition : StepContents {
		[XmlAttribute] public string type;
		[XmlAttribute] public string id;
	}

	public class Step : StepContents {
		[XmlAttribute] public string id;
		[XmlElement("condition")] public Condition[] conditions;
	}

	public class FinishStep : Step {
	}

	public class CollectStep : FinishStep {
		[XmlElement("item")] public Collect[] collects;
	}

	public class ConsumeStep : FinishStep {
		[XmlElement("item")] public Consume[] consumes;
	}

	public class CraftStep : FinishStep {
		[XmlElement("item")] public Craft[] crafts;
	}

	public class KillStep : FinishStep {
		[XmlElement("mob")] public Kill[] kills;
	}

	public class RemoveStep : FinishStep {
		[XmlElement("item")] public Remove[] removes;
	}

	public class Option {
		[XmlAttribute] public string text;
		[XmlAttribute] public string to;
		[XmlAttribute] public string auto;
		[XmlAttribute] public string fail;
		[XmlElement("collect", typeof(Collect)), XmlElement("consume", typeof(Consume)), XmlElement("kill", typeof(Kill)),
		 XmlElement("remove", typeof(Remove)), XmlElement("reward", typeof(Reward)), XmlElement("attention", typeof(Attention))]
		public NodeOption[] nodes;
	}

	public class Info {
		[XmlElement("row", typeof(Row)), XmlElement("recipe", typeof(Recipe)), XmlElement("rewards", typeof(RewardDisplay))]
		public NodeDrawable[] nodes;
	}

	static InventoryCollector Inventory() {
		return GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
	}

	/// <summary>
	/// Holds while the inventory has the items.
	/// </summary>
	public class Collect : NodeOption {
		[XmlAttribute] public string name;
		[XmlAttribute] public int data;
		[XmlAttribute] public int count = 1;

		public Collect() {
		}

		public Collect(string name, int data, int count) {
			this.name = name;
			this.data = data;
			this.count = count;
		}

		public Collect(Remove remove) : this(remove.name, remove.data, remove.count) {
		}

		public virtual int Have() {
			return Inventory().Count(name, data);
		}

		public override bool Holds() {
			return Have() >= count;
		}
	}

	/// <summary>
	/// Holds once the stat has grown by count since the option started.
	/// </summary>
	public class Tally : Collect {
		[XmlIgnore] public int from;

		protected virtual string Stat() {
			return name;
		}

		public override void Start() {
			from = StatsCollector.Count(Stat());
		}

		public override int Have() {
			return StatsCollector.Count(Stat()) - from;
		}
	}

	public class Consume : Tally {
		protected override string Stat() {
			return "Consumed " + name;
		}
	}

	public class Kill : Tally {
		protected override string Stat() {
			return "Killed " + name;
		}
	}

	/// <summary>
	/// Chosen, the items leave the inventory.
	/// </summary>
	public class Remove : NodeOption {
		[XmlAttribute] public string name;
		[XmlAttribute] public int data;
		[XmlAttribute] public int count = 1;

		public override void Apply() {
			Inventory().Collect(name, data, -count);
		}
	}

	/// <summary>
	/// Chosen, the items go into the inventory.
	/// </summary>
	public class Reward : NodeOption {
		[XmlAttribute] public string name;
		[XmlAttribute] public int count = 1;

		public override void Apply() {
			Inventory().Collect(name, 0, count);
		}
	}

	/// <summary>
	/// Marks an option that the player waits on.
	/// </summary>
	public class Attention : NodeOption {
	}

	public class Craft {
		[XmlAttribute] public string name;
		[XmlAttribute] public int count = 1;
		[XmlAttribute] public string type;
	}

	public class Recipe : NodeDrawable {
		[XmlAttribute] public string name;
		[XmlAttribute] public string type;

		public Recipe() {
		}

		public Recipe(string name, string type) {
			this.name = name;
			this.type = type;
		}

		public override string Text() {
			return "Recipe: " + name + (string.IsNullOrEmpty(type) ? "" : " (" + type + ")");
		}
	}

	public class Row : NodeDrawable {
		[XmlAttribute] public string align;
		[XmlElement("row", typeof(Row)), XmlElement("recipe", typeof(Recipe)), XmlElement("rewards", typeof(RewardDisplay))]
		public NodeDrawable[] drawables;

		public override string Text() {
			return string.Join("  ", drawables.Where(d => d != null).Select(d => d.Text()));
		}
	}

	/// <summary>
	/// Shows its rewards, as those on offer ("Display") or as given ("Award").
	/// </summary>
	public class RewardDisplay : NodeDrawable {
		[XmlAttribute] public string type;
		[XmlElement("reward")] public Reward[] rewards;

		public IEnumerable<Reward> FindRewards() {
			return rewards ?? new Reward[0];
		}

		public override string Text() {
			return type + ": " + string.Join(", ", FindRewards().Select(r => r.count + " " + r.name));
		}
	}

	/// <summary>
	/// A row of progress toward what a collect asks.
	/// </summary>
	public class CollectInfo : NodeDrawable {
		public Collect collect;

		public static NodeDrawable[] Convert(Collect[] collects) {
			return collects.Select(c => (NodeDrawable)new CollectInfo { collect = c }).ToArray();
		}

		public override string Text() {
			return collect.name + " " + Mathf.Min(collect.Have(), collect.count) + "/" + collect.count;
		}
	}

	public class ConsumeInfo : CollectInfo {
	}

	public class KillInfo : CollectInfo {
	}
}
