using System.Linq;
using com.quavarex.i18n;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own scene from Scene helpers, so the manager and inventory fields are set
/// again by TalkToSmith.
/// </summary>
public class QuestTests : Scene {
	QuestManager manager;
	InventoryCollector inventory;

	static UILabel Label(string name) {
		return new GameObject(name).AddComponent<UILabel>();
	}

	/// <summary>The quest window and the player's inventory; the NPC then gives its quest.</summary>
	void TalkToSmith(string at = null, TextAsset quest = null) {
		Items();
		inventory = new GameObject("Inventory") { tag = "Inventory" }.AddComponent<InventoryCollector>();
		var go = Inactive("Quests");
		manager = go.AddComponent<QuestManager>();
		manager.window = Inactive("Window");
		manager.textPanel = Inactive("Text");
		manager.questContent = Label("Content");
		manager.drawablesContent = Label("Drawables");
		manager.infoContent = Label("Info");
		manager.tracker = Label("Tracker");
		manager.optionsTable = new GameObject("Options").AddComponent<UITable>();
		manager.optionTemplate = Inactive("Option");
		manager.optionTemplate.AddComponent<UILabel>();
		manager.optionTemplate.AddComponent<UIButtonMessage>();
		// Activated only after every reference is set, so the manager's startup already sees them.
		go.SetActive(true);
		// A saved step id makes the quest start at that step instead of its intro: "wood~end"
		// opens on the thanks, "how" on the controller step.
		if (at != null) CharPrefs.Current().SetString("Quest Tools of the trade", at);
		manager.StartQuest(quest ?? Data("Quests", "smith.xml"));
	}

	string[] Options() {
		return manager.optionsTable.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	void Choose(string text) {
		// Matches an option by its label text; First throws if none matches, and Choose(null)
		// takes the first option whose label has no text.
		manager.optionsTable.transform.Cast<Transform>().First(t => t.GetComponent<UILabel>().text == text).SendMessage("OnClick");
	}

	void Shows(string text, params string[] options) {
		Assert.Equal(text, manager.questContent.text);
		Assert.Equal(options, Options());
		Assert.True(manager.WindowOpen());
	}

	/// <summary>The step's task is done; the quest moves on by itself.</summary>
	void Done(System.Action task) {
		task();
		// The manager notices the finished task on the next frame, not at once.
		Host.Step();
	}

	[Fact]
	public void TheSmithsQuestRunsFromItsIntroThroughEachKindOfStepToItsEndTrackingTheCurrentStep() {
		TalkToSmith();
		Shows("Hello, traveller.", "Yes");
		Choose("Yes");
		Shows("Will you help me?", "Yes");
		Choose("Yes");
		Shows("Bring me two wood.", "Here it is", "Later");
		Assert.Equal("Wood 0/2", manager.infoContent.text);
		Choose("Later");
		Choose("Here it is");
		Assert.False(manager.WindowOpen());

		Done(() => inventory.Collect("Wood", 0, 2));
		Shows("Thank you for the wood.", "Here it is");
		Assert.Equal("Award: 2 Stick", manager.tracker.text);
		Choose("Here it is");
		Assert.Equal(2, inventory.Count("Stick"));
		Shows("Craft four torches.", "Done");
		Assert.Equal("Recipe: Torch (Table)", manager.drawablesContent.text);
		Done(() => inventory.Collect("Torch", 0, 4));
		Choose("Done");
		inventory.Collect("Fuel", 0, 1);
		Done(() => inventory.Consume("Fuel", 0, 1));
		Shows("Runs well?", "Yes");
		Choose("Yes");
		Done(() => StatsCollector.Add("Killed Zombie"));
		Choose("Done");
		Done(() => inventory.Collect("Rock", 0, 1));
		Shows("Take this pickaxe.", "Take it");
		Assert.Equal("Recipe: Pickaxe (Table)", manager.drawablesContent.text);
		Choose("Take it");
		Assert.Equal(new[] { 0, 1 }, new[] { inventory.Count("Rock"), inventory.Count("Pickaxe") });
		Shows("Click to finish.", "Finish");
		Choose("Finish");
		Choose(null);
		Assert.Null(manager.quest);
		Assert.False(manager.WindowOpen());

		// A finished and saved quest is not started again from the same file.
		manager.Save();
		manager.StartQuest(Data("Quests", "smith.xml"));
		Assert.Null(manager.quest);
	}

	[Fact]
	public void AFinishStepFallsBackWhenItsItemsAreGone() {
		TalkToSmith("wood~end");
		inventory.Collect("Wood", 0, 2);
		Host.Step();
		Shows("Thank you for the wood.", "Here it is");
		// Taking one wood back leaves 1 of 2, so the finish step drops to the step that asks for
		// it.
		Done(() => inventory.Collect("Wood", 0, -1));
		Assert.Equal("wood", manager.quest.current.id);
		Assert.Equal("Wood 1/2", manager.infoContent.text);
	}

	[Fact]
	public void AConditionChoosesWhatTheStepShows() {
		// The flag only has to hold while the step is first shown; the text chosen then stays
		// after it is cleared.
		ControllerCheck.hasController = true;
		TalkToSmith("how");
		ControllerCheck.hasController = false;
		Shows("Press A to finish.", "A");
	}

	[Fact]
	public void ATextWithoutTheCurrentLanguageFallsBackToTheNeutralOne() {
		T.currentLanguage = T.Language.de;
		TalkToSmith();
		Choose("Yes");
		// Switching language does not redraw the shown text; only showing a step again uses the
		// new language.
		T.currentLanguage = T.Language.en;
		Assert.Equal("Hilfst du mir?", manager.questContent.text);
		manager.quest.GoTo("hello");
		Assert.Equal("Will you help me?", manager.questContent.text);
	}

	[Fact]
	public void ADescThatIsTheIntroKeepsTheIntrosTextsApartFromItsOwn() {
		T.currentLanguage = T.Language.de;
		TalkToSmith(null, new TextAsset("<quest title=\"Echo\" npc=\"Smith\"><step id=\"a\"><intro>Hello.</intro>" +
			"<desc intro=\"yes\" /><desc lang=\"de\">Hallo.</desc><option text=\"Yes\" to=\"#end\" /></step></quest>"));
		Shows("Hello.", "Yes");
		Choose("Yes");
		T.currentLanguage = T.Language.en;
		// The German desc still shows after the switch; the English intro text "Hello." is not
		// used for it.
		Assert.Equal("Hallo.", manager.questContent.text);
	}

	[Fact]
	public void TheNpcShowsItsTranslatedFirstNameAndARandomSurnameFromTheList() {
		var go = Inactive("NPC");
		var names = go.AddComponent<NPCNames>();
		names.nameList = Data("names.xml");
		names.nameLable = go.AddComponent<UILabel>();
		names.firstName = "Smith";
		go.SetActive(true);
		Assert.Contains(names.nameLable.text, new[] { "Smith Hammer", "Smith Anvil" });
	}
}
