using System.IO;
using System.Linq;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;
using Category = InvBaseItem.CreativeCategory;

public class RecipeTests : Scene {
	internal static RecipeManager Recipes() {
		return Recipes<RecipeManager>("Table");
	}

	/// <summary>A station's recipe manager with the shipped recipes, a folder per category.</summary>
	internal static T Recipes<T>(string station, params TextAsset[] extraMaterials) where T : RecipeManager {
		Items();
		var go = Inactive("Recipes");
		var manager = go.AddComponent<T>();
		// Sorted because GetDirectories gives no fixed order, and categories must be added the
		// same way on every run.
		foreach (var dir in Directory.GetDirectories(Path.Combine(System.AppContext.BaseDirectory, "Data", "Recipes", station)).OrderBy(d => d)) {
			var category = Helper.ParseEnum<Category>(Path.GetFileName(dir));
			// Files are sorted too, so an index such as Tools[0] always names the same recipe.
			var files = Directory.GetFiles(dir).OrderBy(f => f).Select(f => new TextAsset(File.ReadAllText(f)));
			// Extra materials go before the shipped Materials files; one broken file there must
			// stop only that category.
			manager.categorizedRecipes.Add(new RecipeManager.CategorizedRecipes { category = category, recipes = (category == Category.Materials ? extraMaterials.Concat(files) : files).ToArray() });
		}
		go.SetActive(true);
		return manager;
	}

	static InvGameItem Item(string name, int count = 1, byte data = 0) {
		return InvDatabase.CreateItem(name, data, count);
	}

	static Recipe Grid(params InvGameItem[] cells) {
		var grid = new InvGameItem[3, 3];
		// Cells fill row by row: index 4 is the centre (row 1, column 1), index 3 starts the
		// second row.
		for (int i = 0; i < cells.Length; i++) grid[i / 3, i % 3] = cells[i];
		return new Recipe(grid);
	}

	[Fact]
	public void RecipesLoadPerCategoryAndAGridFindsItsRecipeWhateverItsCounts() {
		var manager = Recipes();
		Assert.Equal("Plank", Assert.Single(manager.categorized[Category.Blocks]).name);
		// The last argument is the precision in decimal places, not a tolerance.
		Assert.Equal(3, Recipes<RecipeManager>("Furnace").categorized[Category.Blocks].Single().minutes, 5);
		Assert.Equal("Complete quest from Smith to unlock.\nComplete achievement Miner to unlock.", manager.categorized[Category.Tools][0].desc);

		// Five wood with data 2 in the centre gives four planks that keep data 2; the input count
		// does not matter.
		var plank = manager.search(Grid(null, null, null, null, Item("Wood", 5, 2)));
		Assert.Equal(new object[] { "Plank", 4, (byte)2 }, new object[] { plank.result.name, plank.result.count, plank.result.data });
		Assert.Equal("Stick", manager.search(Grid(Item("Plank", 7), null, null, Item("Plank", 2))).result.name);
		// Two single planks side by side match no recipe.
		Assert.Null(manager.search(Grid(Item("Plank"), Item("Plank"))));
	}

	[Fact]
	public void TooFewItemsOrALockDoNotMatchUntilTheCharacterUnlocksIt() {
		var furnace = Recipes<RecipeManager>("Furnace");
		Assert.Null(furnace.search(Grid(Item("Sand", 1))));
		Assert.Equal("Glass", furnace.search(Grid(Item("Sand", 2))).result.name);

		var pickaxe = Grid(Item("Rock"), Item("Rock"), Item("Rock"), null, Item("Stick"), null, null, Item("Stick"));
		var manager = Recipes();
		Assert.Null(manager.search(pickaxe));
		manager.categorized[Category.Tools][0].Unlock();
		// Unlocking persists: a freshly built manager finds the pickaxe.
		Assert.Equal("Pickaxe", Recipes().search(pickaxe).result.name);
	}

	[Fact]
	public void DyesColourOneColourableItemUnlessAChannelPassesThree() {
		var manager = Recipes();
		var red = RYBUtil(1, 0, 0);
		// Red (1,0,0) mixed with yellow wool (0,1,0) gives (1,1,0).
		var wool = manager.search(Grid(Item("Dye", 5, red), Item("Wool", 3, RYBUtil(0, 1, 0))));
		Assert.Equal(RYBUtil(1, 1, 0), wool.result.data);
		Assert.Equal("Wool", wool.result.name);
		// A dye channel of 3 added to red makes 4, above three, so nothing matches.
		Assert.Null(manager.search(Grid(Item("Dye", 1, RYBUtil(3, 0, 0)), Item("Wool", 1, red))));
	}

	static byte RYBUtil(byte r, byte y, byte b) {
		return Blocksters.Terrain.renderer.RYBUtil.getRYB(r, y, b);
	}

	[Fact]
	public void CreativeOnlyRecipesLoadOnlyInCreativeWorlds() {
		Assert.DoesNotContain(Recipes().recipeList, r => r.name == "Bedrock");
		new GameObject("Menu").AddComponent<WorldManager>().Create("Creative", "1", WorldMode.Creative);
		new GameObject("Terrain").AddComponent<TerrainLoader>();
		Assert.Contains(Recipes().recipeList, r => r.name == "Bedrock");
	}

	[Fact]
	public void AFailingFileStopsOnlyItsCategoryAndUserRecipesGoUnderTheirResultsCategory() {
		Directory.CreateDirectory(Path.Combine(dataPath, "recipe"));
		File.WriteAllText(Path.Combine(dataPath, "recipe", "mine.xml"), "<recipe name=\"Sticks\"><result name=\"Stick\" count=\"8\" /><row><item name=\"Wood\" /></row></recipe>");
		var manager = Recipes<RecipeManager>("Table", new TextAsset("<recipe>"));
		Assert.DoesNotContain(Category.Materials, manager.Categories());
		Assert.Contains(Category.Blocks, manager.Categories());
		Assert.Contains("Unable to load user recipe", Log);

		var sticks = Recipes().categorized[Category.Materials].Single(r => r.name == "Sticks");
		Assert.True(sticks.custom);
	}
}
