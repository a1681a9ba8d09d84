using System;
using System.Xml.Serialization;

/// <summary>
/// A kind of item, as the item databases list them.
/// </summary>
[Serializable]
[XmlType("item")]
public class InvBaseItem {
	public enum CreativeCategory {
		Hide,
		Blocks,
		Materials,
		Tools
	}

	public enum Slot {
		None,
		Hat,
		Neck,
		Shirt,
		Pants,
		Boots,
		Ring,
		Hand
	}

	[XmlAttribute] public int id;
	[XmlAttribute] public string name;
	[XmlAttribute] public CreativeCategory category;
	[XmlAttribute] public Slot slot;

	/// <summary>
	/// The uses one item holds; 0 for an item that is not used up by use.
	/// </summary>
	[XmlAttribute] public int durability;

	/// <summary>
	/// Whether the item takes a colour of red, yellow and blue.
	/// </summary>
	[XmlAttribute] public bool isRYB;

	/// <summary>
	/// What the item gives when worn.
	/// </summary>
	[XmlElement("stat")] public InvStat[] stats = new InvStat[0];
}
