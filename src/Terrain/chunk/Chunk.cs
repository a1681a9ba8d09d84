using System;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// A cube of the world, Size blocks a side, with its corner at (wx, wy, wz). Below 0 a new
	/// chunk is rock, above it air.
	/// </summary>
	public class Chunk {
		public const int Size = 32;
		public readonly int wx, wy, wz;
		readonly byte[] blocks = new byte[2 * Size * Size * Size];

		public event Action<int, int, int, Block> OnUpdateBlock;

		public Chunk(int wx, int wy, int wz) {
			this.wx = wx;
			this.wy = wy;
			this.wz = wz;
			if (wy < 0) {
				for (int i = 0; i < blocks.Length / 2; i++) {
					blocks[i] = BlockTypes.Rock.id;
				}
			}
		}

		public Vector3i Origin {
			get { return new Vector3i(wx, wy, wz); }
		}

		/// <summary>
		/// The block type ids, then the data of each block.
		/// </summary>
		public byte[] Bytes {
			get { return blocks; }
			set { value.CopyTo(blocks, 0); }
		}

		public bool changed { get; set; }

		public Block this[int lx, int ly, int lz] {
			get {
				int i = (lx * Size + ly) * Size + lz;
				return new Block(BlockTypes.Get(blocks[i]), blocks[blocks.Length / 2 + i]);
			}
			set {
				int i = (lx * Size + ly) * Size + lz;
				blocks[i] = value.type.id;
				blocks[blocks.Length / 2 + i] = value.data;
				changed = true;
				if (OnUpdateBlock != null) {
					OnUpdateBlock(lx, ly, lz, value);
				}
			}
		}
	}
}
