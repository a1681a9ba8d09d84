namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// Where a world keeps its seed, its mode and its saved data.
	/// </summary>
	public interface IWorldPersistence {
		string seed { get; }
		WorldMode Mode { get; set; }

		void Save(string name, float value);
		float LoadFloat(string name);

		/// <summary>
		/// Null when nothing was set under the key.
		/// </summary>
		object GetData(string key);
		void SetData(string key, object obj);
	}
}
