using System.IO;
using Blocksters.MathLib;
using ICSharpCode.SharpZipLib.GZip;

namespace Blocksters.Terrain.generator {
	/// <summary>
	/// A structure the generator places: its size (three ints), then its block type ids and their
	/// data, x by y by z, compressed with GZip.
	/// </summary>
	public class CompressedStructure {
		public readonly Vector3i size;
		public readonly byte[] blocks;

		public CompressedStructure(BinaryReader reader) {
			size = new Vector3i(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
			blocks = new byte[2 * size.X * size.Y * size.Z];
			using (var gzip = new GZipInputStream(reader.BaseStream)) {
				gzip.ReadExactly(blocks, 0, blocks.Length);
			}
		}
	}
}
