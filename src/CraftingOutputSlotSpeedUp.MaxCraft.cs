using System;

public partial class CraftingOutputSlotSpeedUp {
	/// <summary>
	/// How many crafts the grid allows now, and when the last of them would finish: the running one
	/// at finalTime, each other a recipe's minutes after it.
	/// </summary>
	private void CalculateMaxCraftTime() {
		var recipe = base.getRecipe() as Recipe;
		maxCraftAmount = recipe == null ? 0 : recipe.MaxCraft(new Recipe(grid));
		maxCraftTime = DateTime.Now;
		if (maxCraftAmount > 0) {
			DateTime first = speedUp.enabled ? finalTime : DateTime.Now.AddMinutes(recipe.minutes);
			maxCraftTime = first.AddMinutes(recipe.minutes * (maxCraftAmount - 1));
		}
	}
}
