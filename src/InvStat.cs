using System;
using System.Xml.Serialization;

/// <summary>
/// A stat an item gives when worn: an amount added to, or a percent of, one of the character's
/// values.
/// </summary>
[Serializable]
public class InvStat {
	public enum Identifier {
		Health,
		Mana,
		Breath,
		Hunger,
		LootDistance,
		Armor,
		RedLight,
		GreenLight,
		BlueLight
	}

	public enum Modifier {
		Added,
		Percent
	}

	[XmlAttribute] public Identifier id;
	[XmlAttribute] public Modifier modifier;
	[XmlAttribute] public float amount;

	/// <summary>
	/// The key of a stat and its modifier in an item's stats.
	/// </summary>
	public static byte GetKey(Identifier id, Modifier modifier) {
		return (byte)((int)id * 2 + (int)modifier);
	}
}
