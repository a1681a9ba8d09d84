using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk {
	public delegate void ChunkLoadedEventHandler(Chunk chunk);
	public delegate void ChunkDroppedEventHandler(Chunk chunk);
	public delegate void BlockPlacedDelegate(Vector3i position, Block block);
	public delegate void OnSpawnPointChangedDelegate();

	/// <summary>
	/// The blocks of a world and where it is kept.
	/// </summary>
	public interface IWorld {
		Block this[int wx, int wy, int wz] { get; set; }
		Block this[Vector3i voxel] { get; set; }
		int ChunkCount { get; }

		/// <summary>
		/// Raised for each chunk the world loads.
		/// </summary>
		event ChunkLoadedEventHandler ChunkLoadedEvent;
		IWorldPersistence persistence { get; }

		/// <summary>
		/// Sets the blocks, each chunk telling of its changed blocks.
		/// </summary>
		void Modify(Dictionary<Vector3i, Block> blocks);

		/// <summary>
		/// What a block keeps, such as a station's contents; null for none.
		/// </summary>
		object GetData(Vector3i chestCoord);
		void SetData(Vector3i chestCoord, object obj);
		void Save();

		/// <summary>
		/// Loads the chunks around the player.
		/// </summary>
		void FollowPlayer(Vector3i point);
	}
}
