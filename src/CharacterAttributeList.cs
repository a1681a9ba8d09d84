using System;
using UnityEngine;

/// <summary>
/// The character's attributes, each on a child named after its stat. On Awake each loads its saved
/// maximum (and a scaled one fills up); what the worn items give is added to the maximums.
/// </summary>
public class CharacterAttributeList : MonoBehaviour {
	public InvEquipment equipment;

	public CharacterAttribute this[InvStat.Identifier id] {
		get {
			Transform child = transform.Find(id.ToString());
			return child == null ? null : child.GetComponent<CharacterAttribute>();
		}
	}

	public CharacterAttributeScaled GetScaled(InvStat.Identifier id) {
		return (CharacterAttributeScaled)this[id];
	}

	public CharacterAttribute GetMax(InvStat.Identifier id) {
		return this[id];
	}

	void Awake() {
		foreach (var attribute in GetComponentsInChildren<CharacterAttribute>(true)) {
			attribute.Load();
			if (attribute is CharacterAttributeScaled) {
				((CharacterAttributeScaled)attribute).Recover();
			}
		}
	}

	void UpdateStats() {
		foreach (InvStat.Identifier id in Enum.GetValues(typeof(InvStat.Identifier))) {
			if (this[id] != null) {
				this[id].maxValue = equipment.ApplyStats(id, this[id].baseMaxValue);
			}
		}
	}
}
