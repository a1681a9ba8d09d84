using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// A kind of block. A type with its own behaviour overrides the tick members.
	/// </summary>
	public class BlockType {
		public byte id;
		public string name;

		public BlockType(byte id, string name) {
			this.id = id;
			this.name = name;
		}
	}
}
