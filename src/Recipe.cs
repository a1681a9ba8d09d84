/*
 * Represents a crafting recipe as a 2D grid of ingredient items plus a result item, with helpers
 * to look recipes up and craft them. The grid constructor trims empty border rows and columns, so
 * the same shape placed anywhere in a crafting grid reduces to the same array. Equals and
 * GetHashCode compare only the shape and the item IDs, not counts, so a player's grid can be used
 * as a dictionary key. HasEnough, MaxCraft and Consume then compare or subtract counts cell by
 * cell. A recipe is locked exactly when locks is non-null, and Unlock clears it and stores the
 * unlock in character prefs.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class Recipe : IRecipe {

  /// <summary>
  /// The grid is indexed [first dimension, second dimension]. Null cells are empty slots and take
  /// part in equality and hashing.
  /// </summary>
  public InvGameItem[,] ingredients;
  public float mana;
  
  public string inheritData;

  protected string _name;

  //in minutes
  public double minutes;
  public float cost;

  public bool custom;

  public List<RecipeLocked> locks;

  public Recipe() {}

  /// <summary>
  /// Finds the bounding box of non-null cells and copies only that box. For example, a 3x3 grid
  /// with items at [1,1] and [2,1] gives mincol 1, maxcol 2, minrow = maxrow = 1, so the result is
  /// a 2x1 grid holding those two items at [0,0] and [1,0].
  /// </summary>
  public Recipe(InvGameItem[,] ingredients) {
    int mincol = ingredients.GetLength(0), minrow = ingredients.GetLength(1), 
        maxcol = 0, maxrow = 0;

    for (int i = 0; i < ingredients.GetLength(0); i++) {
      for (int j = 0; j < ingredients.GetLength(1); j++) {
        if (ingredients[i,j] != null) {
          mincol = mincol < i ? mincol : i;
          minrow = minrow < j ? minrow : j;
          
          maxcol = maxcol > i ? maxcol : i;
          maxrow = maxrow > j ? maxrow : j;
        }
      }  
    }
    
    int w = maxcol - mincol + 1,
        h = maxrow - minrow + 1;
    
    // An all-empty grid leaves mincol above maxcol, which gives a negative size (3x3 gives 0-3+1 =
    // -2). Clamping makes it 0x0, and the copy loops below then do not run.
    w = w < 0 ? 0 : w;
    h = h < 0 ? 0 : h;
    
    this.ingredients = new InvGameItem[w, h];
    
    for (int i = mincol; i <= maxcol; i++) {
      for (int j = minrow; j <= maxrow; j++) {
        this.ingredients[i - mincol, j - minrow] = ingredients[i, j];
      }
    }
  }

  public string name {
    get {
      return _name;
    }
    set {
      // A null or empty name is refused with a warning, and the previous name is kept.
      if (string.IsNullOrEmpty(value)) {
        Debug.LogWarning("RECIPE: Attempted to set recipe name to null");
      }else{
        _name = value;
      }
    }
  }

  public InvGameItem result {get;set;}

  /// <summary>
  /// Only clearing the lock works; assigning true just logs a warning. To lock a recipe, assign a
  /// locks list instead.
  /// </summary>
  public bool locked {
    get {
      return locks != null;
    } set {
      if (!value) {
        locks = null;
      } else {
        Debug.LogWarning("RECIPE: Attempted to lock recipe " + name);
      }
    }
  }

  /// <summary>
  /// Joins the description of each lock with newlines. It reads locks directly, so it is meant only
  /// for locked recipes.
  /// </summary>
  public string desc {
    get {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < locks.Count; i++) {
        sb.Append(locks[i].GetDesc());
        if (i < locks.Count - 1) sb.Append("\n");
      }
      return sb.ToString();
    }
  }

  /// <summary>
  /// Stores 1 under "Recipe: " + name, which is the key RecipeManager.IsUnlocked reads. Later
  /// parses of this recipe therefore skip its lock entries.
  /// </summary>
  public void Unlock() {
    if (locked) {
      locked = false;
      CharPrefs.Current().SetInt("Recipe: " + name, 1);
    }
  }

  /// <summary>
  /// Here this recipe is the pattern and source is the player's grid. The count is the smallest
  /// integer quotient over the occupied cells. Needing 2 and 1 while holding 7 and 2 gives min(3,
  /// 2) = 2. A recipe with no ingredients returns int.MaxValue.
  /// </summary>
  public int MaxCraft(Recipe source) {
    int minCount = int.MaxValue;
    for (int x = 0; x < ingredients.GetLength(0); x++) {
      for (int y = 0; y < ingredients.GetLength(1); y++) {
        InvGameItem sourceItem = source.ingredients[x, y];
        InvGameItem sample = this.ingredients[x,y];
        if (sample != null) minCount = Mathf.Min(minCount, sourceItem.count / sample.count);
      }
    }
    return minCount;
  }

  /// <summary>
  /// Subtracts count times each needed amount from the source grid's items in place, without
  /// checking that enough is present (see HasEnough). It returns count unchanged.
  /// </summary>
  public int Consume(Recipe source, int count) {
    for (int x = 0; x < ingredients.GetLength(0); x++) {
      for (int y = 0; y < ingredients.GetLength(1); y++) {
        InvGameItem sourceItem = source.ingredients[x, y];
        InvGameItem sample = this.ingredients[x,y];
        if (sample != null) sourceItem.count -= sample.count * count;
      }
    }
    return count;
  }
  
  /// <summary>
  /// For every cell, including empty ones, it XORs in the item ID and then multiplies by 31, so the
  /// position of each item affects the hash. Counts and data are left out to match Equals, which
  /// lets a grid with different counts land in the same dictionary bucket.
  /// </summary>
  public override int GetHashCode () {
    int hash = 0;
    foreach (var i in ingredients) {
      if (i != null) {
        hash ^= i.baseItemID; 
      }
      hash *= 31;
    }
    return hash;
  }
  
  /// <summary>
  /// Requires exactly the same occupied cells as other and at least the needed count in each one.
  /// It loops over this grid's size, so other must be at least as large.
  /// </summary>
  public bool HasEnough(Recipe other) {
    for (int x = 0; x < ingredients.GetLength(0); x++) {
      for (int y = 0; y < ingredients.GetLength(1); y++) {      
        InvGameItem source = other.ingredients[x,y];
        InvGameItem sample = this.ingredients[x,y];
          
        if (source == null && sample != null) {
          return false;
        }
        
        if (source != null && sample == null) {
          return false;
        }
        
        if (source != null && sample != null && source.count < sample.count) {
          return false;
        }
      }
    }
    return true;
  }
  
  /// <summary>
  /// Makes new ingredient and result items carrying over ID, data and count, so the caller can
  /// change counts without touching the stored recipe. locks, mana and custom are not copied, so
  /// the clone is never locked.
  /// </summary>
  public Recipe Clone () {
    Recipe recipeClone = new Recipe();
    recipeClone.ingredients = new InvGameItem[ingredients.GetLength(0), ingredients.GetLength(1)];

    for (int x = 0; x < ingredients.GetLength(0); x++) {
      for (int y = 0; y < ingredients.GetLength(1); y++) {
        InvGameItem item = ingredients[x,y];
        if (item != null) {
          InvGameItem invGameItemClone = new InvGameItem(item.baseItemID);
          invGameItemClone.data = item.data;
          invGameItemClone.count = item.count;
          recipeClone.ingredients[x,y] = invGameItemClone;
        }
      }
    }
    
    if (result != null) {
      recipeClone.result = new InvGameItem(result.baseItemID);
      recipeClone.result.count = result.count;
      recipeClone.result.data = result.data;
    }

    // Checked first so that cloning an unnamed recipe does not trigger the name setter's warning.
    if (!string.IsNullOrEmpty(name)) {
      recipeClone.name = name;
    }

    recipeClone.inheritData = inheritData;
    recipeClone.minutes = minutes;
    recipeClone.cost = cost;

    return recipeClone;
  }

  /// <summary>
  /// Two recipes are equal when they have the same grid size, the same empty cells and the same
  /// baseItemID in each occupied cell. Counts and data are ignored.
  /// </summary>
  public override bool Equals(object obj) {
    if (obj == null) {
      return false;
    }

    Recipe other = obj as Recipe;
    if (other == null) {
      return false;
    }

    if (other.ingredients.GetLength(0) != ingredients.GetLength(0)) {
      return false;
    }
    if (other.ingredients.GetLength(1) != ingredients.GetLength(1)) {
      return false;
    }

    for (int x = 0; x < other.ingredients.GetLength(0); x++) {
      for (int y = 0; y < other.ingredients.GetLength(1); y++) {
        InvGameItem a = other.ingredients[x,y];
        InvGameItem b = this.ingredients[x,y];
        
        if (a == null && b != null) {
          return false;
        }
        
        if (a != null && b == null) {
          return false;
        }
        
        if (a != null && b != null && a.baseItemID != b.baseItemID) {
          return false;
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Prints one text line per first-dimension index, with "null" for empty cells and name(count)
  /// for items.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder();
    sb.AppendLine("[Recipe]");
    for (int x = 0; x < ingredients.GetLength(0); x++) {
      for (int y = 0; y < ingredients.GetLength(1); y++) {
        InvGameItem item = ingredients[x,y];
        if (item == null) {
          sb.Append(("null "));
        } else {
          sb.AppendFormat("{0}({1}) ", item.name, item.count);
        }
      }
      sb.AppendLine(string.Empty);
    }

    sb.AppendLine("result = " + result);

    return sb.ToString();
  }

  /// <summary>
  /// Returns the first ingredient whose base item name equals the given name, or null.
  /// RecipeManager copies that item's data into an inheriting recipe's result.
  /// </summary>
  public InvGameItem findIngredient(string inheritData) {
    foreach(InvGameItem item in ingredients) {
      if (item != null && item.baseItem.name == inheritData) return item;
    }
    return null;
  }
}
