using System;

namespace Blocksters.Terrain {
	/// <summary>
	/// Items lying in a chest or as loot: a count of one item with its data.
	/// </summary>
	[Serializable]
	public class LootItem {
		public string name;
		public int data;
		public int count;
	}
}
