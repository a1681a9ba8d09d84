/*
 * Indexes recipes by grid shape and item IDs, so a player's grid finds its recipe; search then
 * rejects locked recipes and grids short on counts. Add keeps the first recipe of each shape and
 * warns on later ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RecipeMatcher
{
  public Dictionary<Recipe, Recipe> recipes = new Dictionary<Recipe, Recipe>();

  public Recipe search(Recipe recipe)
  {
    Recipe result;
    if (recipes.TryGetValue(recipe, out result)) {
      if (result.locked) return null;
      if (result.HasEnough(recipe)) return result;
    }

    return null;
  }

  public void Add(Recipe recipe)
  {
    Recipe r;
    if (recipes.TryGetValue(recipe, out r)) {
      Debug.LogWarning("Recipe " + recipe.name + " matches " + r.name);
    }
    else {
      recipes.Add(recipe, recipe);
    }
  }
}
