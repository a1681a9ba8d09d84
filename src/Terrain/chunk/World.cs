using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// The world the game plays: its blocks, in chunks loaded as they are reached (those around the
	/// player first), the data its blocks keep, and its persistence, where Save keeps the chunks that
	/// changed and the blocks' data.
	/// </summary>
	public class World : IWorld {
		readonly Dictionary<Vector3i, Chunk> chunks = new Dictionary<Vector3i, Chunk>(new Vector3iEqualityComparer());
		readonly Dictionary<Vector3i, object> blockData = new Dictionary<Vector3i, object>(new Vector3iEqualityComparer());

		public World(IWorldPersistence persistence) {
			this.persistence = persistence;
		}

		public IWorldPersistence persistence { get; private set; }

		public int ChunkCount {
			get { return chunks.Count; }
		}

		public event ChunkLoadedEventHandler ChunkLoadedEvent;

		static int Corner(int w) {
			// Floors to a multiple of Chunk.Size; the double modulo makes negatives round down,
			// not toward zero. With a size of 16, -1 gives -1 - 15 = -16, and 17 gives 17 - 1 =
			// 16.
			return w - ((w % Chunk.Size) + Chunk.Size) % Chunk.Size;
		}

		public Chunk GetChunk(int wx, int wy, int wz) {
			var origin = new Vector3i(Corner(wx), Corner(wy), Corner(wz));
			Chunk chunk;
			if (!chunks.TryGetValue(origin, out chunk)) {
				chunk = new Chunk(origin.X, origin.Y, origin.Z);
				// A chunk saved before gets its bytes back under a key made from its origin; an
				// unsaved one keeps what new Chunk gives.
				var saved = persistence.GetData("chunk " + origin) as byte[];
				if (saved != null) {
					chunk.Bytes = saved;
				}
				// Stored before the event is raised, so a handler that asks for this chunk gets
				// this one instead of a second load.
				chunks[origin] = chunk;
				if (ChunkLoadedEvent != null) {
					ChunkLoadedEvent(chunk);
				}
			}
			return chunk;
		}

		/// <summary>
		/// Loads the chunk holding the point and those beside it.
		/// </summary>
		public void FollowPlayer(Vector3i point) {
			// 27 chunks: the point's own and the 26 around it, one chunk size apart on each axis.
			for (int x = -1; x <= 1; x++) {
				for (int y = -1; y <= 1; y++) {
					for (int z = -1; z <= 1; z++) {
						GetChunk(point.X + x * Chunk.Size, point.Y + y * Chunk.Size, point.Z + z * Chunk.Size);
					}
				}
			}
		}

		public Block this[int wx, int wy, int wz] {
			get {
				Chunk c = GetChunk(wx, wy, wz);
				return c[wx - c.wx, wy - c.wy, wz - c.wz];
			}
			set {
				Chunk c = GetChunk(wx, wy, wz);
				c[wx - c.wx, wy - c.wy, wz - c.wz] = value;
			}
		}

		public Block this[Vector3i voxel] {
			get { return this[voxel.X, voxel.Y, voxel.Z]; }
			set { this[voxel.X, voxel.Y, voxel.Z] = value; }
		}

		public void Modify(Dictionary<Vector3i, Block> blocks) {
			foreach (var block in blocks) {
				this[block.Key] = block.Value;
			}
		}

		public object GetData(Vector3i chestCoord) {
			object data;
			if (!blockData.TryGetValue(chestCoord, out data)) {
				// Caches persistence's answer, null included, so persistence is asked about each
				// location only once.
				data = blockData[chestCoord] = persistence.GetData("data " + chestCoord);
			}
			return data;
		}

		public void SetData(Vector3i chestCoord, object obj) {
			blockData[chestCoord] = obj;
		}

		public void Save() {
			foreach (var data in blockData) {
				// Null data is skipped, so setting null does not clear data already saved.
				if (data.Value != null) {
					persistence.SetData("data " + data.Key, data.Value);
				}
			}
			foreach (var chunk in chunks.Values) {
				// Only changed chunks are written; clearing the flag makes the next Save skip them
				// until they change again.
				if (chunk.changed) {
					persistence.SetData("chunk " + chunk.Origin, chunk.Bytes);
					chunk.changed = false;
				}
			}
		}
	}
}
