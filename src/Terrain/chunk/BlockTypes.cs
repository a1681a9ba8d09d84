namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// The table of block types, by id.
	/// </summary>
	public static class BlockTypes {
		public static readonly BlockType None = new BlockType(0, "None");
		public static readonly BlockType Rock = new BlockType(1, "Rock");
		public static readonly BlockType Water = new BlockType(2, "Water") { liquid = true };
		public static readonly BlockType TNT = new BlockType(3, "TNT") { explosive = true };
		public static readonly BlockType Spawner = new BlockType(4, "Spawner") { spawner = true };
		public static readonly BlockType Door = new BlockType(5, "Door") { model = 0 };
		public static readonly BlockType Teleporter = new BlockType(6, "Teleporter") { model = 2 };
		public static readonly BlockType ElectricPipe = new BlockType(7, "Electric Pipe");
		public static readonly BlockType Generator = new BlockType(8, "Generator");

		/// <summary>
		/// Each type must sit at the index equal to its id, because Get indexes this array by id.
		/// An id past the last type throws.
		/// </summary>
		static readonly BlockType[] types = { None, Rock, Water, TNT, Spawner, Door, Teleporter, ElectricPipe, Generator };

		public static BlockType Get(byte id) {
			return types[id];
		}
	}
}
