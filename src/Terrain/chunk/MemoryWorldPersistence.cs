using System.Collections.Generic;

namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// A world kept in memory only.
	/// </summary>
	public class MemoryWorldPersistence : IWorldPersistence {
		/// <summary>
		/// Nothing here is written anywhere; all of it is lost with the object.
		/// </summary>
		readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public MemoryWorldPersistence(string seed) {
			this.seed = seed;
		}

		public string seed { get; private set; }
		public WorldMode Mode { get; set; }

		public void Save(string name, float value) {
			data[name] = value;
		}

		public float LoadFloat(string name) {
			// A name never saved throws, unlike GetData, which gives null.
			return (float)data[name];
		}

		public object GetData(string key) {
			object value;
			return data.TryGetValue(key, out value) ? value : null;
		}

		public void SetData(string key, object obj) {
			data[key] = obj;
		}
	}
}
