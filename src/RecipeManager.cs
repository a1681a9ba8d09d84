/*
 * Loads recipes at Awake from XML text assets grouped by category. For users with creative access
 * and useCustomRecipes set, it also loads .xml files from a "recipe" folder under persistent data.
 * Each parsed recipe goes into its category list, into the flat recipeList, and into a
 * RecipeMatcher. search(Recipe) tries the dye-mixing rule first and then the matcher, and
 * search(name) scans by name; both return clones.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Blocksters.Terrain.renderer;
using UnityEngine;

public class RecipeManager : MonoBehaviour {

  public bool useCustomRecipes = true;

    [System.Serializable]
    public class CategorizedRecipes
    {
        public InvBaseItem.CreativeCategory category;

        public TextAsset[] recipes;
    }

    public enum Category : byte {
    Table,
    Furnace,
    Cauldron,
  }
  
  /// <summary>
  /// Keyed by grid shape and item IDs only (see Recipe.Equals), so a player's grid finds its recipe
  /// whatever the counts.
  /// </summary>
  protected RecipeMatcher matcher = new RecipeMatcher();

  public List<CategorizedRecipes> categorizedRecipes = new List<CategorizedRecipes>();

  public List<Recipe> recipeList = new List<Recipe>();

  public Dictionary<InvBaseItem.CreativeCategory, List<Recipe>> categorized = 
    new Dictionary<InvBaseItem.CreativeCategory, List<Recipe>>();

  /// <summary>
  /// A nonzero value stored for the character under "Recipe: " + name means unlocked; a missing key
  /// reads as 0, which means still locked.
  /// </summary>
  public static bool IsUnlocked(string recipeName) {
    return CharPrefs.Current().GetInt("Recipe: " + recipeName, 0) != 0;
  }

  public ICollection<InvBaseItem.CreativeCategory> Categories() {
    return categorized.Keys;
  }

  protected InvGameItem ToGameItem(RecipeXml.Item xmlItem) {
    return InvDatabase.CreateItem(xmlItem.name, (byte)xmlItem.data, xmlItem.count);
  }
  
  /// <summary>
  /// The first index is the XML row and the second is the item within that row. Width is taken from
  /// the longest row, and every row is read up to that width, so rows are expected to have equal
  /// item counts.
  /// </summary>
  protected InvGameItem[,] ToGameItems(RecipeXml.Row[] rows) {
    int cols = rows.Select(row => row.items.Length).Max();
    
    InvGameItem[,] items = new InvGameItem[rows.Length, cols];
    
    for (int x = 0; x < rows.Length; x++) {
      for (int y = 0; y < cols; y++) {
        items[x,y] = ToGameItem(rows[x].items[y]);
      }
    }
    
    return items; 
  }

  /// <summary>
  /// Returns the XML name of the first item flagged inheritData, or null if there is none.
  /// searchMatcher later matches this name against ingredient base item names.
  /// </summary>
  protected string findInherit(RecipeXml.Row[] rows) {
    foreach(RecipeXml.Row row in rows) {
      foreach(RecipeXml.Item item in row.items) {
        if (item.inheritData) {
          return item.name;
        }
      }
    }
    return null;
  }

  public Recipe parse(string text) {
    return parse(new StringReader(text));
  }

  public Recipe parse(TextReader text) {
    XmlSerializer serializer = new XmlSerializer(typeof(RecipeXml));
    XmlReaderSettings settings = new XmlReaderSettings();
    // The reader refuses DTDs and resolves no external resources while deserializing.
    settings.DtdProcessing = DtdProcessing.Prohibit;
    settings.XmlResolver = null;
    RecipeXml recipeDecoded;
    using (XmlReader reader = XmlReader.Create(text, settings)) {
      recipeDecoded = (RecipeXml) serializer.Deserialize(reader);
    }
    
    // Creative-only recipes parse to null outside creative mode, and AddRecipe then skips them.
    if (recipeDecoded.creative != null && TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.Creative) {
      return null;
    }

    if (recipeDecoded.result == null) {
      Debug.LogWarning("RECIPE MANAGER: Failed to create result in recipe '" + recipeDecoded.name + "'");
      return null;
    }

    InvGameItem result = ToGameItem(recipeDecoded.result);

    Recipe recipe = new Recipe() {
      name = recipeDecoded.name,
      mana = recipeDecoded.mana,
      ingredients = ToGameItems(recipeDecoded.rows),
      result = result,
      inheritData = findInherit(recipeDecoded.rows)
      //timed == null will instant craft
    };

    // Timed recipes are scaled by refinerySpeed, so 30 minutes in the XML becomes 3.0. Recipes
    // without a timed element keep minutes at 0.
    if (recipeDecoded.timed != null) {
      var refinerySpeed = 0.1f;

      recipe.minutes = recipeDecoded.timed.minutes * refinerySpeed;
      recipe.cost = recipeDecoded.timed.cost;
    }

    //If already unlocked ignore the lock xml entry
    if (!IsUnlocked(recipe.name) && recipeDecoded.locked != null) {
      // An unrecognised lock entry only logs a warning. locks is still non-null, so the recipe
      // counts as locked even if the list ends up empty.
      recipe.locks = new List<RecipeLocked>();
      foreach (var lockInfo in recipeDecoded.locked.info) {
        var quest = lockInfo as RecipeXml.Quest;
        var achieve = lockInfo as RecipeXml.Achieve;
        if (quest != null) {
          recipe.locks.Add(new RecipeLockedQuest(quest.npc));
        } else if (achieve != null) {
          recipe.locks.Add(new RecipeLockedAchieve(achieve.title));
        } else {
          Debug.LogWarning("RECIPE MANAGER: Recipe " + recipeDecoded.name + " has no description");
        }
      }
    }

    // Check mod of durability
    int durability = recipe.result.baseItem.durability;
    // For stackable-durability results, the count should be a multiple of durability. Durability 4
    // with count 6 leaves 6 % 4 = 2, which logs the warning, but the recipe is still returned.
    if (durability > 1 && recipe.result.count % durability != 0) {
      Debug.LogWarning("RECIPE: Count does not match durability for " + recipe.name);
    }

    return recipe;
  }

  /// <summary>
  /// A null parse result is ignored. A duplicate shape is still added to both lists, but the
  /// matcher keeps only the first one.
  /// </summary>
  protected void AddRecipe(List<Recipe> category, Recipe recipe) {
    if (recipe == null) return;
    category.Add(recipe);
    recipeList.Add(recipe);
    matcher.Add(recipe);
  }
  
  /// <summary>
  /// Exceptions are caught per category, so a failing file drops that whole category, because its
  /// list is never stored, while the other categories still load. categorizedRecipes is set to null
  /// afterwards, so this method can run only once.
  /// </summary>
  public void AddBuiltinRecipes() {
    foreach (var re in categorizedRecipes)
    {
        try
        {
            if (re == null || re.recipes == null || re.recipes.Length <= 0) continue;
            var list = new List<Recipe>();
            foreach (TextAsset text in re.recipes)
            {
                if (text == null) continue;
                AddRecipe(list, parse(text.text));
            }
            categorized[re.category] = list;
        }catch (Exception e) {
            Debug.LogError(e, this);
        }
    }
    //No need for this no more
    categorizedRecipes = null;
  }
  
  /// <summary>
  /// Marks each recipe as custom and files it under its result item's category, which must already
  /// exist from the built-in load. A null parse result or an unknown category is caught and logged
  /// per file.
  /// </summary>
  public void AddUserRecipes(string folder) {
    Debug.Log("Loading recipes from folder " + folder);
    if (!Directory.Exists(folder)) return;
    string[] files = Directory.GetFiles(folder, "*.xml");
    foreach (string file in files) {
      try {
        using (StreamReader sr = new StreamReader(file)) {
          Recipe recipe = parse(sr);
          recipe.custom = true;
          AddRecipe(categorized[recipe.result.baseItem.category], recipe);
          Debug.Log ("Custom recipe added " + recipe.name);
        }
      } catch (Exception e) {
        Debug.LogError("Unable to load user recipe from file " + file);
        Debug.LogError(e, this);
      }
    }
  }
  
  /// <summary>
  /// Built-in recipes load first so that categorized already holds the lists that user recipes are
  /// appended to.
  /// </summary>
  public virtual void Awake() {
    AddBuiltinRecipes();

    if (IAPInventory.hasCreative && useCustomRecipes) {
      AddUserRecipes(Path.Combine(Application.persistentDataPath, "recipe"));
    }
  }

  /// <summary>
  /// Dye mixing. The grid must hold exactly one non-dye item, which must be RYB-capable, plus dyes.
  /// The R, Y and B components of the dyes and of that item are summed per channel. For example, an
  /// item with R1 and one dye with R1 Y1 give r = 2, y = 1, b = 0.
  /// </summary>
  protected virtual IRecipe matchSnow(Recipe recipe) {
    byte count_r = 0, count_y = 0, count_b = 0;
    InvGameItem snow = null;
    foreach (var item in recipe.ingredients) {
      if (item == null) continue;
      if (item.baseItem == null) continue;
      if (item.baseItem.name == "Dye") {
        byte d = item.data;
        count_r += RYBUtil.getR(d);
        count_y += RYBUtil.getY(d);
        count_b += RYBUtil.getB(d);
      } else if (snow == null) {
        if (item.baseItem.isRYB)
          snow = item;
        else
          return null;
      } else {
        return null;
      }
    }
    // Returns null when no RYB item was found, or when the dyes add no colour at all.
    if (snow == null || count_r + count_y + count_b == 0) return null;
    byte d_ = snow.data;
    count_r += RYBUtil.getR(d_);
    count_y += RYBUtil.getY(d_);
    count_b += RYBUtil.getB(d_);

    // Each channel is limited to 3. When the mix fits, the result is a clone of the input with
    // every count set to 1, and a new item of the same ID carrying the combined colour data.
    if (count_r > 3 || count_y > 3 || count_b > 3) return null;
    byte d2 = RYBUtil.getRYB(count_r, count_y, count_b);
    var result = recipe.Clone();
    foreach (var item in result.ingredients) {
      if (item != null)
        item.count = 1;
    }
    result.result = new InvGameItem(snow.baseItemID);
    result.result.data = d2;
    return result;
  }
  
  /// <summary>
  /// Dye mixing is tried before the recipe table, so a grid that fits the dye rule never reaches
  /// the matcher.
  /// </summary>
  public virtual IRecipe search(Recipe recipe) {

    var snow = matchSnow(recipe);
    if (snow != null) return snow;
    
    return searchMatcher(recipe);
  }
  
  //Used for NPCQuest
  public Recipe search(string name, bool clone = true) {
    // Linear scan that returns the first recipe with this name, cloned by default so the caller
    // can change it freely.
    foreach(Recipe recipe in recipeList) {
      if (recipe.name == name) return clone ? recipe.Clone() : recipe;
    }
    return null;
  }

  /// <summary>
  /// The stored match is cloned before it is changed. For an inheriting recipe, the result takes
  /// the data of the ingredient with that name in the player's grid.
  /// </summary>
  private Recipe searchMatcher(Recipe recipe) {
    Recipe match = matcher.search(recipe);
    if (match != null) {
      match = match.Clone();
      if (match.inheritData != null) {
        match.result.data = recipe.findIngredient(match.inheritData).data;
      }
    }
    return match;
  }
}
