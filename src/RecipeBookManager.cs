/*
 * Switches which pair of category list and table objects is shown. Set(index) deactivates the
 * previously shown pair and activates the chosen one, and does nothing if that pair is already
 * shown. No pair is tracked at first, so the first Set does not turn anything off.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeBookManager : MonoBehaviour {

  [System.Serializable]
  public class Storage {
    public GameObject categories;
    public GameObject table;

    public void SetActive(bool isActive) {
      table.SetActive(isActive);
      categories.SetActive(isActive);
    }
  }

  public List<Storage> storage;

  private Storage lastStore;

  public void Set(int index) {
    var store = storage[index];
    if (lastStore != store) {
      if (lastStore != null) lastStore.SetActive(false);
      lastStore = store;
      lastStore.SetActive(true);
    }
  }
}
