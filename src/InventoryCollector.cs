using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's items (tag "Inventory").
/// </summary>
public class InventoryCollector : MonoBehaviour {
	public List<InvGameItem> items = new List<InvGameItem>();

	public int Count(string name, int data = 0) {
		return items.Where(i => i.name == name && i.data == data).Sum(i => i.count);
	}
}
