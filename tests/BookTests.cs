using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Category = InvBaseItem.CreativeCategory;

public class BookTests : Scene {
	/// <summary>
	/// UICustomCursor keeps static state across tests, so it is cleared before each test builds a
	/// fresh cursor.
	/// </summary>
	static UICustomCursor Cursor() {
		UICustomCursor.hasInit = false;
		UICustomCursor.current = null;
		UICustomCursor.selection = null;
		return new GameObject("Cursor").AddComponent<UICustomCursor>();
	}

	/// <summary>A category entry: its label, radio checkbox and event, and its pad button.</summary>
	static GameObject RadioEntry() {
		var entry = new GameObject("Category");
		entry.AddComponent<UILabel>();
		entry.AddComponent<UICheckbox>();
		entry.AddComponent<UIRadioEvent>();
		entry.AddComponent<UIAutoButtonKey>();
		return entry;
	}

	static UIAutoButtonKey Button(GameObject parent, string name) {
		var button = new GameObject(name).AddComponent<UIAutoButtonKey>();
		button.transform.parent = parent.transform;
		return button;
	}

	static Transform Child(Component parent, string label) {
		return parent.transform.Cast<Transform>().Single(t => t.GetComponentInChildren<UILabel>().text == label);
	}

	[Fact]
	public void TheRecipeBookListsCategoriesButHideAndShowsTheFirstOrChosenOnesRecipesUnlockedFirstCountingItemsByName() {
		Cursor();
		var manager = RecipeTests.Recipes();
		// Hide is put first. The test then checks that it never shows as an entry and that the
		// first shown category is the one checked.
		manager.categorized = manager.categorized.Prepend(new KeyValuePair<Category, List<Recipe>>(Category.Hide, new List<Recipe>())).ToDictionary(p => p.Key, p => p.Value);
		var book = new GameObject("Book").AddComponent<RecipeBook>();
		book.gameObject.AddComponent<UITable>();
		book.inventory = new GameObject("Inventory").AddComponent<InventoryCollector>();
		// One Wood is enough for the plank recipe, which shows white. It is not enough for the
		// torch, which also needs a Stick and shows red.
		book.inventory.items.Add(InvDatabase.CreateItem("Wood", 2, 1));
		book.template = new GameObject("Recipe");
		book.template.AddComponent<UIPanel>();
		var display = book.template.AddComponent<DisplayRecipe>();
		display.label = book.template.AddComponent<UILabel>();
		display.itemButton = Button(book.template, "Item");
		display.purchaseButton = Button(book.template, "Buy");
		display.topButtons = new[] { Button(book.template, "Top") };
		display.bottomButtons = new[] { Button(book.template, "Bottom") };
		book.lockedTemplate = new GameObject("Locked");
		book.lockedTemplate.AddComponent<UIAutoButtonKey>();
		book.lockedTemplate.AddComponent<DisplayLockedRecipe>().label = book.lockedTemplate.AddComponent<UILabel>();

		// Built inactive so its fields are set before SetActive(true) wakes the list.
		var go = Inactive("Categories");
		var list = go.AddComponent<RecipeBookList>();
		list.recipeManager = manager;
		list.recipeBook = book;
		list.prefab = RadioEntry();
		go.SetActive(true);
		Host.Step();
		Assert.Equal(new[] { "Blocks", "Materials", "Tools" }, go.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Assert.True(go.transform.GetChild(0).GetComponent<UICheckbox>().isChecked);
		var buttons = go.GetComponentsInChildren<UIAutoButtonKey>();
		// Pad navigation wraps: up from the first entry reaches the last, and down from the last
		// reaches the first.
		Assert.Same(buttons[2], buttons[0].upTarget);
		Assert.Same(buttons[0], buttons[2].downTarget);
		var plank = Assert.Single(book.GetComponentsInChildren<DisplayRecipe>()).label;
		Assert.Equal("4 Plank\n1 Wood", plank.text);
		Assert.Equal(Color.white, plank.color);

		Child(list, "Tools").SendMessage("OnClick");
		Host.Step();
		Assert.Equal(new[] { "a_recipe", "z_recipe" }, book.transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal("4 Torch\n1 Wood\n1 Stick", book.transform.GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal(Color.red, book.transform.GetChild(0).GetComponent<UILabel>().color);
		Assert.Equal("Complete quest from Smith to unlock.\nComplete achievement Miner to unlock.", book.transform.GetChild(1).GetComponent<UILabel>().text);
		// The item button of the unlocked recipe moves up to the locked one, so pad navigation
		// crosses both kinds.
		Assert.Same(book.transform.GetChild(1).GetComponent<UIAutoButtonKey>(), book.transform.GetChild(0).GetComponent<DisplayRecipe>().itemButton.upTarget);
	}

	[Fact]
	public void TheRecipeBookShowsOneStorageAtATime() {
		var manager = new GameObject("Books").AddComponent<RecipeBookManager>();
		manager.storage = Enumerable.Range(0, 2).Select(i => new RecipeBookManager.Storage { categories = new GameObject("Categories"), table = new GameObject("Table") }).ToList();
		manager.Set(1);
		manager.Set(0);
		Assert.True(manager.storage[0].table.activeSelf && manager.storage[0].categories.activeSelf);
		Assert.False(manager.storage[1].table.activeSelf || manager.storage[1].categories.activeSelf);
	}

	[Fact]
	public void TheCreativeBookLaysOutItsCategoriesInRowsAndLoadsTheChosenOnesItems() {
		var book = new GameObject("Creative book").AddComponent<CreativeBook>();
		book.database = Items();
		book.template = new GameObject("Item");
		book.template.AddComponent<UILabel>();
		var go = Inactive("Categories");
		var list = go.AddComponent<CreativeBookList>();
		list.creativeBook = book;
		list.prefab = RadioEntry();
		list.colums = 2;
		go.SetActive(true);
		Host.Step();
		// With two columns 30 apart, entry i sits at column i % 2 and row i / 2. Entry 2 lands at
		// (0, -30).
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(30, 0, 0), new Vector3(0, -30, 0) }, go.transform.Cast<Transform>().Select(t => t.localPosition));
		Assert.Same(go.transform.GetChild(0).gameObject, UICamera.selectedObject);
		Assert.Equal(new[] { "Wood", "Plank", "Rock", "Sand", "Glass", "Wool" }, book.GetComponentsInChildren<UILabel>().Select(l => l.text));

		Child(list, "Tools").SendMessage("OnClick");
		Assert.Equal(new[] { "Pickaxe", "Torch", "Hand Torch", "Candle", "Trident", "Helmet", "Loot Ring" }, book.GetComponentsInChildren<UILabel>().Select(l => l.text));
	}

	[Fact]
	public void TheItemLoggerLogsEveryItemInOneMessage() {
		new GameObject("Logger").AddComponent<ItemLogger>().databases = new[] { Items() };
		Host.Step();
		// Line endings are normalised, so the test passes whichever newline the log uses.
		Assert.Contains("Item list\nWood\nPlank\nStick\n", Log.Replace("\r", ""));
	}

	[Fact]
	public void TheCursorFollowsTheMouseOrTracksTheSelectionScrollingItIntoView() {
		var cursor = Cursor();
		var second = new GameObject("Second cursor");
		second.AddComponent<UICustomCursor>();
		// Only one cursor may exist, so the second is destroyed at once. == treats a destroyed
		// object as null.
		Assert.True(second == null);
		Input.mousePosition = new Vector3(100, 50, 0);
		Host.Step();
		Assert.Equal(new Vector2(100, 50), cursor.Position);

		var camera = new GameObject("UI camera").AddComponent<Camera>();
		UICamera.currentCamera = camera;
		var panel = new GameObject("List").AddComponent<UIPanel>();
		panel.transform.parent = camera.transform;
		// The item at y -3 lies outside this clip range. The panel has to scroll by 3 to bring it
		// into view.
		panel.clipRange = new Vector4(0, 0, 2, 1);
		panel.gameObject.AddComponent<UIDraggablePanel>();
		var item = new GameObject("Far item");
		item.AddComponent<BoxCollider>();
		item.transform.parent = panel.transform;
		item.transform.localPosition = new Vector3(0, -3, 0);

		cursor.Visible = false;
		UICustomCursor.SetPosition(item);
		Host.Run(3);
		Assert.Equal(new Vector3(0, 3, 0), panel.transform.localPosition);
		Assert.Equal(new Vector2(640, 360), cursor.Position);
		Assert.True(UICustomCursor.IsOver(panel));

		UICustomCursor.Release();
		Assert.False(UICustomCursor.IsOver(panel));
		cursor.Locked = true;
		Assert.Equal(new Vector2(640, 360), cursor.Position);
	}
}
