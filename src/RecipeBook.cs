/*
 * Fills a UITable with one entry per recipe. Unlocked recipes use template and are filled through
 * DisplayRecipe with the inventory; locked recipes use lockedTemplate and DisplayLockedRecipe.
 * LoadRecipes clears the old entries and builds the new ones in a coroutine. It then links up/down
 * navigation between neighbouring entries and repositions the table. Disabling the object clears
 * the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecipeBook : MonoBehaviour {

  public GameObject template;
  public GameObject lockedTemplate;

  public InventoryCollector inventory;

  public void ClearList () {
    Helper.DestroyChildren(gameObject);
  }

  void OnDisable () {
    ClearList();
  }

  public void LoadRecipes(List<Recipe> recipes) {
    ClearList();
    StartCoroutine(Load(recipes));
  }

  private IEnumerator Load(List<Recipe> recipes) {
    // Building is postponed until the end of the current frame.
    yield return new WaitForEndOfFrame();

    var prefabList = new List<GameObject>();

    foreach (var recipe in recipes) {
      GameObject prefab;

      if (!recipe.locked) {
        prefab = Instantiate(template);
        prefab.name = "a_recipe";
        prefab.GetComponent<DisplayRecipe>().ShowRecipe(recipe, inventory);
        DestroyImmediate(prefab.GetComponent<UIPanel>());
      } else {
        prefab = Instantiate(lockedTemplate);
        prefab.name = "z_recipe";
        prefab.GetComponent<DisplayLockedRecipe>().ShowRecipe(recipe);
      }

      prefab.transform.parent = transform;
      prefab.transform.localPosition = new Vector3(0,0, -10);
      prefab.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

      prefabList.Add(prefab);
    }

    // Links each entry to the one created before it: moving up from entry i goes to entry i-1, and
    // moving down from i-1 goes to i.
    for (var i = 1; i < prefabList.Count; i++) {
      var currentTop = prefabList[i];
      var currentTopDisplay = currentTop.GetComponent<DisplayRecipe>();
      var currentBot = prefabList[i - 1];
      var currentBotDisplay = currentBot.GetComponent<DisplayRecipe>();

      if (currentTopDisplay != null && currentBotDisplay != null) {
        // When both entries are unlocked, each top button is paired, index by index, with the
        // previous entry's bottom button. This needs bottomButtons to be at least as long as
        // topButtons.
        for (var j = 0; j < currentTopDisplay.topButtons.Length; j++) {
          var upButton = currentTopDisplay.topButtons[j];
          var downButton = currentBotDisplay.bottomButtons[j];
          upButton.upTarget = downButton;
          downButton.downTarget = upButton;
        }

        currentTopDisplay.itemButton.upTarget = currentBotDisplay.itemButton;
        currentBotDisplay.itemButton.downTarget = currentTopDisplay.itemButton;

        currentTopDisplay.purchaseButton.upTarget = currentBotDisplay.purchaseButton;
        currentBotDisplay.purchaseButton.downTarget = currentTopDisplay.purchaseButton;

      }else {
        // When either entry is locked, only one link is made. It joins the unlocked entry's item
        // button, or the locked entry's own UIAutoButtonKey.
        var upButton = currentTopDisplay == null ?
          currentTop.GetComponent<UIAutoButtonKey>() : currentTopDisplay.itemButton;
        var downButton = currentBotDisplay == null ?
          currentBot.GetComponent<UIAutoButtonKey>() : currentBotDisplay.itemButton;
        downButton.downTarget = upButton;
        upButton.upTarget = downButton;
      }
    }

    GetComponent<UITable>().Reposition();
  }
}
