using UnityEngine;

/// <summary>
/// The creative book: an entry, made from the template, for each item of the chosen category.
/// </summary>
public class CreativeBook : MonoBehaviour {
	public InvDatabase database;
	public GameObject template;

	public void LoadItems(string category) {
		Helper.DestroyChildren(gameObject, true);
		var chosen = Helper.ParseEnum<InvBaseItem.CreativeCategory>(category);
		foreach (var item in database.items) {
			if (item.category == chosen) {
				GameObject entry = Instantiate(template);
				entry.transform.parent = transform;
				entry.GetComponentInChildren<UILabel>().text = item.name;
			}
		}
	}
}
