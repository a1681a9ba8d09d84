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

	public bool CanCollect(string name, int data, int count) {
		return InvDatabase.FindByName(name) != null;
	}

	/// <summary>
	/// Adds the items to their stack; a negative count takes them away.
	/// </summary>
	public void Collect(string name, int data, int count) {
		InvGameItem stack = items.FirstOrDefault(i => i.name == name && i.data == data);
		if (stack == null) {
			stack = InvDatabase.CreateItem(name, (byte)data, 0);
			items.Add(stack);
		}
		stack.count += count;
		items.RemoveAll(i => i.count <= 0);
	}
}
