namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// The table of block types, by id.
	/// </summary>
	public static class BlockTypes {
		public static readonly BlockType None = new BlockType(0, "None");
		public static readonly BlockType Rock = new BlockType(1, "Rock");

		static readonly BlockType[] types = { None, Rock };

		public static BlockType Get(byte id) {
			return types[id];
		}
	}
}
