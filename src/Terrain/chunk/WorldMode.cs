namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// Normal is the default, since a new value of this type is 0.
	/// </summary>
	public enum WorldMode {
		Normal,
		Creative,
		Hardcore
	}
}
