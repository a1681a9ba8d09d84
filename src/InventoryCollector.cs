using System.Collections.Generic;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain;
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

	/// <summary>
	/// Uses up that many units: of the stack's durability, for an item that has one, else of its
	/// count, and tallies them as consumed. False when the inventory has none.
	/// </summary>
	public bool Consume(string name, int data, int count) {
		InvGameItem stack = items.FirstOrDefault(i => i.name == name && i.data == data);
		if (stack == null) {
			return false;
		}
		if (stack.baseItem.durability > 0) {
			for (stack.durability -= count; stack.durability <= 0; stack.durability += stack.baseItem.durability) {
				stack.count--;
			}
		} else {
			stack.count -= count;
		}
		items.RemoveAll(i => i.count <= 0);
		StatsCollector.Add("Consumed " + name, count);
		return true;
	}

	/// <summary>
	/// How much of its durability the item's stack has left, from 0 to 1.
	/// </summary>
	public float DurabilityFillAmount(string name) {
		InvGameItem stack = items.FirstOrDefault(i => i.name == name);
		return stack == null ? 0 : stack.baseItem.durability > 0 ? (float)stack.durability / stack.baseItem.durability : 1;
	}

	/// <summary>
	/// Every item leaves the inventory to lie as loot where the player stands.
	/// </summary>
	public void DropAll() {
		Vector3i at = Vector3i.Floor(GameObject.FindWithTag("Player").transform.position);
		var loot = TerrainLoader.instance.world.GetData(at) as List<LootItem> ?? new List<LootItem>();
		loot.AddRange(items.Select(i => new LootItem { name = i.name, data = i.data, count = i.count }));
		TerrainLoader.instance.world.SetData(at, loot);
		items.Clear();
	}
}
