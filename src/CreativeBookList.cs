/*
 * Builds a grid of radio-style buttons under this object, one for each CreativeCategory value
 * except "Hide", when the component starts. The first button created starts checked and becomes
 * the default selection, and its category is loaded into creativeBook straight away. Every
 * button's radio event calls back OnRadio with its category name, which reloads creativeBook.
 * OnEnable moves the UI selection back to that first button.
 */
using UnityEngine;
using System;

public class CreativeBookList : MonoBehaviour {

  public CreativeBook creativeBook;
  public GameObject prefab;
  public string value;
  
  public GameObject eventReceiver;
  public string functionName;
  
  /// <summary>
  /// Counts the buttons created so far. Only while it is still zero, which means only for the first
  /// button, is a button made checked and default.
  /// </summary>
  private int checkedItem = 0;
  private GameObject first;
  
  public int padding = 30;
  public int cpacing = 30;
  public int colums = 1;
  
  // Use this for initialization
  void Start () {
    Init();
	}
	
  public void ClearChildren () {
    Helper.DestroyChildren(gameObject);
  }
  	
  private void Init() {
    ClearChildren ();
    
    int offsetRow = 0;
    int offsetCol = 0;
    int ccolums = 1;
    
    foreach (var v in System.Enum.GetValues(typeof(InvBaseItem.CreativeCategory))) {
      // Values are compared by enum name, so only the member called "Hide" is left out.
      if (v.ToString() != "Hide") {
        GameObject prefabItem = Instantiate(prefab);
        prefabItem.transform.parent = transform;
        prefabItem.transform.localPosition = new Vector3(offsetCol, -offsetRow, 0);
        prefabItem.transform.localScale = Vector3.one;
        prefabItem.transform.localRotation = Quaternion.identity;
      
        // Places the next button. ccolums counts the buttons in the current row. With colums = 3
        // and cpacing = 30, items 1–3 sit at x 0, 30 and 60. Item 3 hits colums == ccolums, so x
        // resets and the row drops by padding. ccolums goes to 0, then to 1 at the increment, and
        // item 4 starts the new row at (0, -padding).
        if (colums > ccolums) {
          offsetCol += cpacing;
        }else if (colums == ccolums) {
          offsetCol = 0;
          offsetRow += padding;
          ccolums = 0;
        }
      
        UILabel uiLabel = prefabItem.GetComponentInChildren<UILabel>();
        uiLabel.text = v.ToString();
      
        UICheckbox uiCheckbox = prefabItem.GetComponentInChildren<UICheckbox>();
        uiCheckbox.radioButtonRoot = transform;
        
        if (checkedItem == 0) {
          uiCheckbox.startsChecked = true;
          
          UIAutoButtonKey button = prefabItem.GetComponent<UIAutoButtonKey>();
          button.defaultSelected = true;
          
          first = prefabItem;
          creativeBook.LoadItems(v.ToString());
        }
      
        UIRadioEvent uiRadioEvent = prefabItem.GetComponentInChildren<UIRadioEvent>();
        uiRadioEvent.eventReceiver = gameObject;
        uiRadioEvent.functionName = "OnRadio";
        uiRadioEvent.value = v.ToString();
        
        ccolums++;
        checkedItem++;
      }
    }
    // If every category is "Hide", first stays null and the selection is cleared.
    UICamera.selectedObject = first;
  }

  private void OnEnable () {
    if (first != null) {
      UICamera.selectedObject = first;
    }
  }

  private void OnRadio(string value) {
    creativeBook.LoadItems(value);
  }
}
