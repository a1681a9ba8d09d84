using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the character wears, an item a slot. Putting an item on tells the character's object
/// UpdateStats.
/// </summary>
public class InvEquipment : MonoBehaviour {
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> slots = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>
	/// Puts the item on in its slot; gives back what was there.
	/// </summary>
	public InvGameItem Equip(InvGameItem item) {
		InvGameItem previous = GetItem(item.baseItem.slot);
		slots[item.baseItem.slot] = item;
		SendMessage("UpdateStats", SendMessageOptions.DontRequireReceiver);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) {
		InvGameItem item;
		return slots.TryGetValue(slot, out item) ? item : null;
	}

	/// <summary>
	/// The value with what the worn items add to it, then their percents of it.
	/// </summary>
	public float ApplyStats(InvStat.Identifier id, float value) {
		float percent = 0;
		foreach (var item in slots.Values) {
			float amount;
			if (item.stats.TryGetValue(InvStat.GetKey(id, InvStat.Modifier.Added), out amount)) {
				value += amount;
			}
			if (item.stats.TryGetValue(InvStat.GetKey(id, InvStat.Modifier.Percent), out amount)) {
				percent += amount;
			}
		}
		return value * (1 + percent / 100);
	}
}
