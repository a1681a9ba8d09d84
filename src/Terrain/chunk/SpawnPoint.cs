namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// A bed the player respawns at.
	/// </summary>
	public class SpawnPoint {
	}
}
