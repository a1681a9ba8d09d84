using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A stack of one kind of item, with its data (colour, kind...) and the durability left.
/// </summary>
[Serializable]
public class InvGameItem {
	public int baseItemID;
	public int count = 1;
	public byte data;
	public int durability;

	public InvGameItem(int baseItemID) {
		this.baseItemID = baseItemID;
	}

	public InvBaseItem baseItem {
		get { return InvDatabase.FindByID(baseItemID); }
	}

	/// <summary>
	/// What a drag takes: the whole stack, or half of it.
	/// </summary>
	public int topStack {
		get { return count; }
	}

	public int halfStack {
		get { return count / 2; }
	}

	/// <summary>
	/// The stats the item gives, by their key.
	/// </summary>
	public Dictionary<byte, float> stats {
		get { return baseItem.stats.ToDictionary(s => InvStat.GetKey(s.id, s.modifier), s => s.amount); }
	}

	public string name {
		get { return baseItem == null ? null : baseItem.name; }
	}

	public override string ToString() {
		return name + "(" + count + ")";
	}
}
