using UnityEngine;

/// <summary>
/// The menu's list of saved worlds: an entry per world, made from the entry prefab, with its name
/// on its label. An entry's delete button sends OnDelete here, which names the world to the remover.
/// </summary>
public class UIWorldStorage : MonoBehaviour {
	public WorldManager worldManager;
	public GameObject entryPrefab;
	public GameObject remover;

	public void ClearList() {
		foreach (Transform entry in transform) {
			Destroy(entry.gameObject);
		}
	}

	public void Refresh() {
		foreach (var world in worldManager.List()) {
			GameObject entry = Instantiate(entryPrefab);
			entry.name = world.name;
			entry.transform.parent = transform;
			entry.GetComponentInChildren<UILabel>().text = world.name;
		}
	}

	void OnDelete(GameObject button) {
		Transform entry = button.transform;
		while (entry.parent != transform) {
			entry = entry.parent;
		}
		remover.SendMessage("WorldName", entry.name);
	}
}
