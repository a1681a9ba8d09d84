/*
 * Each time it is enabled, builds one radio button for every recipe category the RecipeManager
 * holds, except Hide. The buttons use the same column layout as CreativeBookList. It then selects
 * the first button, loads that category's recipes into recipeBook, and links the buttons into a
 * navigation ring. OnDisable destroys the buttons, so the whole list is rebuilt on every enable.
 * Button clicks reach OnRadio, which looks the recipes up by category name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RecipeBookList : MonoBehaviour {

  public RecipeManager recipeManager;
  public GameObject prefab;

  public RecipeBook recipeBook;

  private GameObject first;
  private string lastRadio;

  //Use for inventory purposes
  public UIAutoButtonKey upTarget;
  /// <summary>
  /// When any of these four targets is assigned, that direction's link on every category button
  /// uses it instead of a neighbouring button.
  /// </summary>
  public UIAutoButtonKey downTarget;
  public UIAutoButtonKey rightTarget;
  public UIAutoButtonKey leftTarget;

  public int padding = 30;
  public int cpacing = 30;
  public int colums = 1;

  public void ClearList () {
    Helper.DestroyChildren(gameObject, true);
  }

  /// <summary>
  /// Requires at least one non-Hide category. Both GetChild(0) and First below depend on one being
  /// present.
  /// </summary>
  void OnEnable () {
    Debug.Log("Initializing book");

    int offsetRow = 0;
    int offsetCol = 0;
    int ccolums = 1;

    var buttons = new List<UIAutoButtonKey>();

    var groups = recipeManager.Categories();

    foreach (InvBaseItem.CreativeCategory v in groups) {
      if (v == InvBaseItem.CreativeCategory.Hide) continue;
      GameObject prefabItem = Instantiate(prefab);
      prefabItem.transform.parent = transform;
      prefabItem.transform.localPosition = new Vector3(offsetCol, -offsetRow, 0);
      prefabItem.transform.localScale = Vector3.one;
      prefabItem.transform.localRotation = Quaternion.identity;
      
      // Same row wrapping as in CreativeBookList: after colums buttons, x resets to 0 and the row
      // drops by padding.
      if (colums > ccolums) {
        offsetCol += cpacing;
      }else if (colums == ccolums) {
        offsetCol = 0;
        offsetRow += padding;
        ccolums = 0;
      }
      
      UILabel uiLabel = prefabItem.GetComponentInChildren<UILabel>();
      uiLabel.text = v.ToString();
      
      UIRadioEvent uiRadioEvent = prefabItem.GetComponentInChildren<UIRadioEvent>();
      uiRadioEvent.eventReceiver = gameObject;
      uiRadioEvent.functionName = "OnRadio";
      uiRadioEvent.value = v.ToString();
      
      UICheckbox uiCheckbox = prefabItem.GetComponentInChildren<UICheckbox>();
      uiCheckbox.radioButtonRoot = transform;

      var button = prefabItem.GetComponent<UIAutoButtonKey>();
      if (button != null) {   
        buttons.Add(button);
      }

      ccolums++;
    }

    // Takes child 0 as the first button created, and lastRadio as the first non-Hide category.
    // Both follow the order in which categorized yields its keys.
    first = transform.GetChild(0).gameObject;
    first.GetComponentInChildren<UICheckbox>().startsChecked = true;
    first.GetComponent<UIAutoButtonKey>().defaultSelected = true;
    lastRadio = groups.First(v => v != InvBaseItem.CreativeCategory.Hide).ToString();

    if (first != null) {
      UIAutoButtonKey.currentDefault = first.GetComponent<UIAutoButtonKey>();
      UICustomCursor.SetPosition(first);
    }

    OnRadio(lastRadio);

    // Builds a ring. With three buttons: b0 has up b2 and down b1; b1 has up b0 and down b2; b2
    // has up b1 and down b0. Right follows the down neighbour and left follows the up neighbour. A
    // single button links to itself.
    for (var i = 0; i < buttons.Count; i++) {
      var current = buttons[i];
      if (i > 0) {
        var down = buttons[i - 1];
        var up = i < buttons.Count - 1 ? buttons[i + 1] : buttons[0];

        current.upTarget = upTarget ?? down;
        current.downTarget = downTarget ?? up;

        current.rightTarget = rightTarget ?? up;
        current.leftTarget = leftTarget ?? down;
      } else {
        var down = buttons.Count > 1 ? buttons[i + 1] : current;
        var up = buttons[buttons.Count - 1];

        current.upTarget = upTarget ?? up;
        current.downTarget = downTarget ?? down;

        current.rightTarget = rightTarget ?? down;
        current.leftTarget = leftTarget ?? up;
      }
    }
  }

  void OnDisable () {
    ClearList();
  }

  /// <summary>
  /// Records the current cursor selection and category. It then parses the category name back into
  /// the enum to fetch its list, which works because the buttons were built from categorized's own
  /// keys.
  /// </summary>
  void OnRadio(string value) {
    first = UICustomCursor.selection;
    lastRadio = value;

    var key = Helper.ParseEnum<InvBaseItem.CreativeCategory>(lastRadio);
    recipeBook.LoadRecipes(recipeManager.categorized[key]);
  }
}
