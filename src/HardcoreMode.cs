using UnityEngine;

/// <summary>
/// A Hardcore game over: the world is made anew, with its name, seed and mode, and played.
/// </summary>
public class HardcoreMode : MonoBehaviour {
	public WorldManager worldManager;

	public void HardcoreReset() {
		var old = TerrainLoader.instance.world.persistence;
		string name = PlayerPrefs.GetString("DefaultWorld");
		worldManager.Delete(name);
		TerrainLoader.instance.Open(worldManager.Create(name, old.seed, old.Mode));
	}
}
