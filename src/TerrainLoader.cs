using System;
using System.Collections.Generic;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

/// <summary>
/// Opens the world that the menu created or loaded last, so the game scene plays the chosen world,
/// and shows each chunk the world loads around the player through an instance of the chunk prefab,
/// again whenever the chunk changes.
/// </summary>
public class TerrainLoader : MonoBehaviour {
	public static TerrainLoader instance;
	public WorldManager worldManager;
	public IWorld world;
	public GameObject chunkPrefab;
	public Transform player;

	readonly Dictionary<Chunk, ChunkLoader> loaders = new Dictionary<Chunk, ChunkLoader>();
	readonly HashSet<Chunk> changed = new HashSet<Chunk>();

	/// <summary>
	/// The loaded world's mode.
	/// </summary>
	public static WorldMode Mode {
		get { return instance != null && instance.world != null ? instance.world.persistence.Mode : WorldMode.Normal; }
	}

	void Awake() {
		instance = this;
		if (worldManager == null) {
			worldManager = gameObject.AddComponent<WorldManager>();
		}
		try {
			Open(worldManager.Load(PlayerPrefs.GetString("DefaultWorld")));
		} catch (Exception e) {
			Debug.LogError(e.Message);
		}
	}

	void Update() {
		if (world != null && player != null) {
			world.FollowPlayer(Vector3i.Floor(player.position));
		}
		foreach (var chunk in new List<Chunk>(changed)) {
			changed.Remove(chunk);
			Show(chunk);
		}
	}

	/// <summary>
	/// Plays the world that the persistence keeps, in place of the one shown.
	/// </summary>
	public void Open(IWorldPersistence persistence) {
		foreach (var loader in loaders.Values) {
			Destroy(loader.gameObject);
		}
		loaders.Clear();
		changed.Clear();
		world = new World(persistence);
		world.ChunkLoadedEvent += ChunkLoaded;
	}

	void ChunkLoaded(Chunk chunk) {
		if (chunkPrefab == null) {
			return;
		}
		var loader = Instantiate(chunkPrefab).GetComponent<ChunkLoader>();
		loader.transform.parent = transform;
		loaders[chunk] = loader;
		chunk.OnUpdateBlock += (x, y, z, block) => changed.Add(chunk);
		Show(chunk);
	}

	void Show(Chunk chunk) {
		loaders[chunk].Load(chunk.wx, chunk.wy, chunk.wz, chunk, new MeshParams(chunk));
	}

	public IWorld getWorld() {
		return world;
	}

	public void Save() {
		world.Save();
	}
}
