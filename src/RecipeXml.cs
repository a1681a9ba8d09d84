/*
 * Describes a recipe file for XmlSerializer: a "recipe" root whose attributes and child elements
 * map onto the public fields, with each "row" element holding "item" elements.
 */
using System.Xml.Serialization;

/// <summary>
/// A recipe file: its result, its rows of ingredients, and whether it is creative-only, timed or
/// locked.
/// </summary>
[XmlRoot("recipe")]
public class RecipeXml {
	public class Item {
		[XmlAttribute] public string name;
		[XmlAttribute] public int data;
		/// <summary>
		/// Stays at 1 when the attribute is absent, since deserializing keeps the field
		/// initializer.
		/// </summary>
		[XmlAttribute] public int count = 1;
		[XmlAttribute] public bool inheritData;
	}

	public class Row {
		[XmlElement("item")] public Item[] items;
	}

	public class Creative {
	}

	public class Timed {
		[XmlAttribute] public double minutes;
		[XmlAttribute] public float cost;
	}

	public class Quest {
		[XmlAttribute] public string npc;
	}

	public class Achieve {
		[XmlAttribute] public string title;
	}

	public class Locked {
		/// <summary>
		/// Each entry is a Quest or an Achieve, chosen by element name, so readers must test its
		/// type.
		/// </summary>
		[XmlElement("quest", typeof(Quest)), XmlElement("achieve", typeof(Achieve))]
		public object[] info;
	}

	[XmlAttribute] public string name;
	[XmlAttribute] public float mana;
	public Creative creative;
	public Item result;
	[XmlElement("row")] public Row[] rows;
	public Timed timed;
	public Locked locked;
}
