using System;
using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Opens the world that the menu created or loaded last, so the game scene plays the chosen world.
/// </summary>
public class TerrainLoader : MonoBehaviour {
	public static TerrainLoader instance;
	public WorldManager worldManager;
	public IWorld world;

	/// <summary>
	/// The loaded world's mode.
	/// </summary>
	public static WorldMode Mode { get; private set; }

	void Awake() {
		instance = this;
		Mode = WorldMode.Normal;
		if (worldManager == null) {
			worldManager = gameObject.AddComponent<WorldManager>();
		}
		try {
			world = new World(worldManager.Load(PlayerPrefs.GetString("DefaultWorld")));
			Mode = world.persistence.Mode;
		} catch (Exception e) {
			Debug.LogError(e.Message);
		}
	}

	public IWorld getWorld() {
		return world;
	}

	public void Save() {
		world.Save();
	}
}
