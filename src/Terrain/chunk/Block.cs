namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// One block of the world: its type and the type's data (facing, colour, fuse...).
	/// </summary>
	public struct Block {
		public BlockType type;
		public byte data;

		public bool IsLiquid {
			get { return type.liquid; }
		}

		public Block(BlockType type, byte data = 0) {
			this.type = type;
			this.data = data;
		}
	}
}
