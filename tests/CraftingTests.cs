using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>
/// Furnace output slot, speed-up purchases and A/B testing status; each test builds its own scene.
/// </summary>
public class CraftingTests : Scene {
	readonly Vector3i location = new Vector3i(1, 2, 3);
	GameObject station;
	CraftingOutputSlotSpeedUp slot;
	PurchaseSpeedUp speedUp;
	InventoryCollector inventory;

	/// <summary>A furnace at the location, its recipes those given.</summary>
	void Station(params TextAsset[] recipes) {
		new GameObject("Menu").AddComponent<WorldManager>().Create("Crafts", "1", WorldMode.Normal);
		new GameObject("Terrain").AddComponent<TerrainLoader>();
		// These are statics, so values left by an earlier test are cleared before anything reads
		// them.
		Notify.message.Clear();
		MasterDatabase.furnaceLocation.Clear();
		UIItemSlot.mDraggedItem = null;
		Items();
		// Built inactive so the recipe list is filled before the manager wakes on SetActive(true).
		var recipesObject = Inactive("Furnace recipes");
		var manager = recipesObject.AddComponent<RecipeExperimentManager>();
		manager.categorizedRecipes.Add(new RecipeManager.CategorizedRecipes { category = InvBaseItem.CreativeCategory.Blocks, recipes = recipes });
		recipesObject.SetActive(true);
		inventory = new GameObject("Inventory").AddComponent<InventoryCollector>();
		// The furnace stays inactive until Open, so the slot's wiring and its grid item are in
		// place when it wakes.
		station = Inactive("Furnace");
		slot = station.AddComponent<CraftingOutputSlotSpeedUp>();
		slot.recipeManager = manager;
		slot.inventoryCollector = inventory;
		slot.label = station.AddComponent<UILabel>();
		slot.storage = station.AddComponent<FurnaceItemStorage>();
		slot.timedFill = station.AddComponent<UITimedFill>();
		slot.speedUp = speedUp = SpeedUp<PurchaseSpeedUp>();
		new GameObject("Master").AddComponent<MasterDatabase>().furnaceOutput = slot;
		// The location is static and shared by every furnace; the save key and notification are
		// tied to it.
		CraftingOutputSlotSpeedUp.location = location;
	}

	/// <summary>
	/// Built inactive so the display time, cost label and button are assigned before the component
	/// wakes.
	/// </summary>
	internal static T SpeedUp<T>() where T : PurchaseSpeedUp {
		var go = Inactive("Speed up");
		var speed = go.AddComponent<T>();
		speed.displayTime = go.AddComponent<UIDisplayTime>();
		speed.displayTime.label = go.AddComponent<UILabel>();
		speed.labelCost = new GameObject("Cost").AddComponent<UILabel>();
		speed.purchaseButton = new GameObject("Buy");
		go.SetActive(true);
		return speed;
	}

	/// <summary>Opening the station; the grid then tells the slot of its items.</summary>
	void Open(int sand) {
		// The grid item is set before activation, so the first update already sees it.
		slot.grid[0, 0] = InvDatabase.CreateItem("Sand", 0, sand);
		station.SetActive(true);
		Host.Step();
		Host.Step();
		// After two frames the slot is told of the grid explicitly; ReopenLater lets the same two
		// frames pass.
		slot.UpdateItem();
	}

	/// <summary>
	/// Two of the ingredient make one result, on a timer of 0.01 minutes (0.6 seconds) with a cost
	/// of 1.
	/// </summary>
	static TextAsset Quick(string result, string ingredient) {
		return new TextAsset("<recipe name=\"" + result + "\"><result name=\"" + result + "\" /><row><item name=\"" + ingredient + "\" count=\"2\" /></row><timed minutes=\"0.01\" cost=\"1\" /></recipe>");
	}

	[Fact]
	public void WhenTheTimerEndsTheBatchIsCraftedAndTheNextStartsFromItsEnd() {
		Station(Quick("Glass", "Sand"));
		Open(4);
		Assert.True(speedUp.enabled);
		Assert.Equal("Glass(1)", slot.label.text);
		// The craft timer counts from storage.start, a DateTime, so frames are paced against the
		// wall clock.
		for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 0.4;) {
			Thread.Sleep(10);
			Host.Step(0.01f);
		}
		Assert.Null(slot.grid[0, 0]);
		Assert.Equal("Glass(2)", slot.label.text);
		Assert.False(speedUp.enabled);
		Assert.Empty(Notify.message);
		// With nothing left to craft, the save key is removed.
		Assert.False(PlayerPrefs.HasKey("CraftsFurnace"));
	}

	[Fact]
	public void CraftsFinishedWhileClosedAreCaughtUpAndTheBatchInProgressStays() {
		Station(Data("Recipes", "Furnace", "Blocks", "glass.xml"));
		// Ten sand makes five glass, reported in a single notification.
		Open(10);
		Assert.Contains(location, MasterDatabase.furnaceLocation.Keys);
		Assert.Contains("5x Glass", Assert.Single(Notify.message.Values).text);
		Assert.True(PlayerPrefs.HasKey("CraftsFurnace"));
		ReopenLater();
		// After two crafts have ended, 10 - 2 × 2 = 6 sand is left, and the output counts 3: two
		// done and one in progress.
		Assert.Equal(3, slot.observedItem.count);
		Assert.Equal(6, slot.grid[0, 0].count);

		// A shift-click takes one; so does a click with touch id -104; a plain click takes
		// nothing.
		Input.keys.Add(KeyCode.LeftShift);
		slot.OnClick();
		Input.keys.Clear();
		Assert.Equal(1, UIItemSlot.mDraggedItem.count);
		UIItemSlot.mDraggedItem = null;
		UICamera.currentTouchID = -104;
		slot.OnClick();
		Assert.Equal(1, UIItemSlot.mDraggedItem.count);
		UIItemSlot.mDraggedItem = null;
		// The touch id and the keys are statics, so they are reset before the next click and test.
		UICamera.currentTouchID = 0;
		slot.OnClick();
		Assert.Null(UIItemSlot.mDraggedItem);
		Assert.Equal(1, slot.observedItem.count);
	}

	/// <summary>Closing the station and opening it again when two crafts have ended since.</summary>
	void ReopenLater() {
		station.SetActive(false);
		// Moving the start seven minutes back stands in for time passed while the furnace was
		// closed.
		slot.storage.start = slot.storage.start.AddMinutes(-7);
		station.SetActive(true);
		Host.Step();
		Host.Step();
	}

	[Fact]
	public void AMouseDragTakesTheCraftedItemsAndLeavesTheBatchInProgress() {
		Station(Data("Recipes", "Furnace", "Blocks", "glass.xml"));
		Open(10);
		ReopenLater();
		UICamera.currentTouchID = -1;
		slot.OnDrag(new Vector2(10, 0));
		UICamera.currentTouchID = 0;
		// The drag takes the two finished glass; the one in progress stays.
		Assert.Equal(2, UIItemSlot.mDraggedItem.count);
		Assert.Equal(1, slot.observedItem.count);
	}

	[Fact]
	public void AChangedRecipeRestartsTheTimerAndAnEmptiedGridDropsTheNotification() {
		Station(Data("Recipes", "Furnace", "Blocks", "glass.xml"), Data("Recipes", "Cauldron", "Materials", "dye.xml"));
		Open(10);
		slot.grid[0, 0] = InvDatabase.CreateItem("Sand", 0, 20);
		slot.UpdateItem();
		// More sand replaces the notification rather than adding one: 20 sand gives 10 glass.
		Assert.Contains("10x Glass", Assert.Single(Notify.message.Values).text);

		slot.grid[0, 0] = InvDatabase.CreateItem("Flower", 0, 3);
		slot.UpdateItem();
		Assert.Equal("Dye(2)", slot.label.text);
		// A new recipe restarts the timer and replaces the notification.
		Assert.Contains("6x Dye", Assert.Single(Notify.message.Values).text);

		// An emptied grid clears the output, the notification and the save key.
		slot.grid[0, 0] = null;
		slot.UpdateItem();
		Assert.Null(slot.observedItem);
		Assert.Empty(Notify.message);
		Assert.False(PlayerPrefs.HasKey("CraftsFurnace"));
	}

	[Fact]
	public void BuyingTheSpeedUpFinishesEveryRemainingCraft() {
		Station(Data("Recipes", "Furnace", "Blocks", "glass.xml"));
		Open(10);
		// The speed-up is priced on a frame; before any frame Purchase does nothing.
		Host.Step();
		// Purchase plays through the object tagged PurchaseSounds.
		new GameObject("Sounds") { tag = "PurchaseSounds" }.AddComponent<AudioSource>();
		DiamondManager.Award(10);
		speedUp.Purchase();
		// Finishing the five crafts costs 6 gems here.
		Assert.Equal(10 - 6, DiamondManager.amount);
		Assert.Null(slot.grid[0, 0]);
		Assert.Equal("Glass(5)", slot.label.text);
		Assert.Empty(Notify.message);
	}

	[Fact]
	public void TheSpeedUpCostsTheMinutesLeftRoundedUpAndPaysWithGems() {
		var speed = SpeedUp<PurchaseSpeedUp>();
		speed.costPerMinute = 10;
		// 2.1 minutes at 10 a minute is a price of 21; 30 - 21 leaves 9.
		speed.displayTime.finalTime = DateTime.Now.AddMinutes(2.1);
		var sounds = new GameObject("Sounds") { tag = "PurchaseSounds" }.AddComponent<AudioSource>();
		int purchases = 0;
		speed.OnPurchase += () => purchases++;
		Host.Step();
		Assert.Equal("21", speed.labelCost.text);
		DiamondManager.Award(30);
		speed.Purchase();
		Assert.Equal(9, DiamondManager.amount);
		Assert.Equal(1, purchases);
		Assert.True(sounds.isPlaying);
		Assert.False(speed.enabled || speed.purchaseButton.activeSelf);
	}

	[Fact]
	public void TooFewGemsOpenTheGemStoreAndAnUnpricedSpeedUpDoesNothing() {
		var speed = SpeedUp<PurchaseSpeedUp>();
		speed.costPerMinute = 10;
		// 2 minutes at 10 a minute costs 20, and no gems are awarded here.
		speed.displayTime.finalTime = DateTime.Now.AddMinutes(2);
		speed.settings = new GameObject("Settings").AddComponent<Inventory>();
		speed.settings.diamondStore = Inactive("Gem store");
		// No frame has priced it yet, so nothing happens and the store stays shut.
		speed.Purchase();
		Assert.False(speed.settings.diamondStore.activeSelf);
		Host.Step();
		speed.Purchase();
		Assert.True(speed.settings.diamondStore.activeSelf);
		Assert.True(speed.enabled);
	}

	[Fact]
	public void ARepairIsPricedFromItsCostAtTheExperimentsRateUntilTheCostEnds() {
		var repair = SpeedUp<PurchaseSpeedUpRepair>();
		repair.number = repair.gameObject.AddComponent<NumberExperiment>();
		repair.number.Variant = repair.gameObject.AddComponent<SplitforceVariant>();
		repair.number.defaultValue = 2;
		repair.Activate();
		// 3.2 at the experiment's rate of 2 is 6.4, rounded up to 7.
		repair.cost = 3.2;
		Host.Step();
		Assert.Equal("7", repair.labelCost.text);
		// A negative cost ends the repair, which turns the speed-up off.
		repair.cost = -1;
		Host.Step();
		Assert.False(repair.enabled);
	}

	[Fact]
	public void TheFailedInitSetsTheTestingStatusAndDestroyingTheManagerDisablesTesting() {
		var manager = new GameObject("A/B testing").AddComponent<SplitforceManager>();
		new GameObject("Service").AddComponent<SplitforcePlugin>().listener = manager.gameObject;
		Host.Step();
		// A failed init sets status Failed and logs it; destroying the manager then sets Disabled.
		Assert.Equal(ABTestingManager.TestingStatus.Failed, ABTestingManager.status);
		Assert.Contains("SPLITFORCE: Init FAILED", Log);
		UnityEngine.Object.Destroy(manager.gameObject);
		Host.Step();
		Assert.Equal(ABTestingManager.TestingStatus.Disabled, ABTestingManager.status);

		var variant = manager.gameObject.AddComponent<SplitforceVariant>();
		// A variant without data returns each default it is given.
		Assert.Equal(new object[] { "a", 2.5f, true }, new object[] { variant.GetDataString("x", "a"), variant.GetDataFloat("x", 2.5f), variant.GetDataBool("x", true) });
	}
}
