using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A database of item kinds, read from its XML asset when it has one. Every database that is awake
/// serves the look-ups.
/// </summary>
public class InvDatabase : MonoBehaviour {
	static readonly List<InvDatabase> databases = new List<InvDatabase>();

	public TextAsset database;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() {
		if (database != null) {
			items = (List<InvBaseItem>)new XmlSerializer(typeof(List<InvBaseItem>), new XmlRootAttribute("items")).Deserialize(new StringReader(database.text));
		}
		databases.Add(this);
	}

	void OnDestroy() {
		databases.Remove(this);
	}

	static IEnumerable<InvBaseItem> All() {
		return databases.Where(d => d != null).SelectMany(d => d.items);
	}

	public static InvBaseItem FindByID(int id) {
		return All().FirstOrDefault(item => item.id == id);
	}

	public static InvBaseItem FindByName(string name) {
		return All().FirstOrDefault(item => item.name == name);
	}

	/// <summary>
	/// Null for a name no database holds, as an empty cell of a recipe has.
	/// </summary>
	public static InvGameItem CreateItem(string name, byte data, int count) {
		return CreateItem(FindByName(name), data, count);
	}

	public static InvGameItem CreateItem(InvBaseItem baseItem, byte data, int count) {
		if (baseItem == null) {
			return null;
		}
		return new InvGameItem(baseItem.id) { data = data, count = count, durability = baseItem.durability };
	}

	public static InvGameItem CreateItem(InvGameItem item) {
		return new InvGameItem(item.baseItemID) { data = item.data, count = item.count, durability = item.durability };
	}
}
