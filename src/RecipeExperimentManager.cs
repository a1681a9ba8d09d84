using System.Collections.Generic;

/// <summary>
/// The crafting stations' recipe manager, with the A/B variant of each recipe under test.
/// </summary>
public class RecipeExperimentManager : RecipeManager {
	public Dictionary<Recipe, ABTestingVariant> recipeVariant = new Dictionary<Recipe, ABTestingVariant>();
}
