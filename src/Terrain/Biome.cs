namespace Blocksters.Terrain {
	/// <summary>
	/// StructureIndex gives an empty list for a biome until something is added under it.
	/// </summary>
	public enum Biome {
		Plains,
		Desert
	}
}
