using System.Collections.Generic;

namespace Blocksters.Terrain.generator {
	/// <summary>
	/// The structures the generator may place, under their biome and layer, each with its
	/// probability.
	/// </summary>
	public class StructureIndex {
		public class Entry {
			public byte probability;
			public CompressedStructure structure;
		}

		readonly Dictionary<KeyValuePair<Biome, byte>, List<Entry>> entries = new Dictionary<KeyValuePair<Biome, byte>, List<Entry>>();

		public void Add(Biome biome, byte layer, byte probability, CompressedStructure structure) {
			var key = new KeyValuePair<Biome, byte>(biome, layer);
			// Entries keep the order they were added in; the same structure may be added twice.
			if (!entries.ContainsKey(key)) {
				entries[key] = new List<Entry>();
			}
			entries[key].Add(new Entry { probability = probability, structure = structure });
		}

		public List<Entry> this[Biome biome, byte layer] {
			get {
				List<Entry> found;
				// An unknown biome and layer gives a new empty list on each call; adding to that
				// list does not add to the index.
				return entries.TryGetValue(new KeyValuePair<Biome, byte>(biome, layer), out found) ? found : new List<Entry>();
			}
		}
	}
}
