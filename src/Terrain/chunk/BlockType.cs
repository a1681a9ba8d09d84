using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// A kind of block and its behaviour: a liquid flows down into air, an explosive burns once lit
	/// (data bit 1) and is ticked when its fuse ends, a spawner spawns the mob its data names, and a
	/// model block shows a model instead of a cube.
	/// </summary>
	public class BlockType {
		public const float LiquidDelay = 0.5f, Fuse = 4;

		public byte id;
		public string name;
		public bool liquid, explosive, spawner;

		/// <summary>
		/// The model shown for the block, as ChunkLoader numbers them; -1 for none.
		/// </summary>
		public int model = -1;

		public BlockType(byte id, string name) {
			this.id = id;
			this.name = name;
		}

		/// <summary>
		/// Seconds from a change of the block to its next tick; 0 for none.
		/// </summary>
		public float tickSchedule(byte data) {
			return liquid ? LiquidDelay : IsOnFire(data) ? Fuse : 0;
		}

		public bool IsOnFire(byte data) {
			return explosive && (data & 1) != 0;
		}

		public void Tick(IWorld world, int x, int y, int z, Dictionary<Vector3i, Block> changes) {
			if (liquid && world[x, y - 1, z].type == BlockTypes.None) {
				changes[new Vector3i(x, y - 1, z)] = new Block(this);
			}
		}
	}
}
