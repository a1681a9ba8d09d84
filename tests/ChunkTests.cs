using System;
using System.IO;
using System.Linq;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class ChunkTests : Scene {
	TerrainLoader terrain;
	World world;
	GameObject door, explosion, zombie;

	/// <summary>The game scene's terrain, with its chunk prefab and the mob manager.</summary>
	void PlayWorld(bool withMobs = true) {
		new GameObject("Menu").AddComponent<WorldManager>().Create("Ticks", "1", WorldMode.Normal);
		// Fixed seed, so random ticks and spawns repeat between runs. Counts such as 4 * 3 depend
		// on it.
		UnityEngine.Random.InitState(7);
		if (withMobs) {
			var mobs = new GameObject("Mobs") { tag = "MOBManager" }.AddComponent<MOBManagement>();
			mobs.prefabs = new[] { zombie = new GameObject("Zombie") };
		}
		var go = new GameObject("Terrain") { tag = "Terrain" };
		go.AddComponent<FGWorker>();
		terrain = go.AddComponent<TerrainLoader>();
		world = (World)terrain.world;
		var prefab = new GameObject("Chunk");
		prefab.AddComponent<MeshFilter>();
		var loader = prefab.AddComponent<ChunkLoader>();
		var fire = new GameObject("Fire");
		fire.transform.parent = prefab.transform;
		loader.fireMeshFilter = fire.AddComponent<MeshFilter>();
		loader.modelTemplate = new[] { door = new GameObject("Door"), null, new GameObject("Teleporter") };
		loader.TntExplosion = explosion = new GameObject("Explosion");
		terrain.chunkPrefab = prefab;
	}

	ChunkLoader Loader() {
		return terrain.transform.GetChild(0).GetComponent<ChunkLoader>();
	}

	GameObject[] Clones(GameObject prefab) {
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == prefab.name + "(Clone)").ToArray();
	}

	[Fact]
	public void AChunkShowsItsMeshFireAndModelsReplacedWhenTheirFacingChangesKeptOtherwiseAndSweptWhenGone() {
		PlayWorld();
		world[1, 1, 1] = new Block(BlockTypes.Door, 4);
		Host.Run(0.2f);
		var loader = Loader();
		Assert.NotNull(loader.GetComponent<MeshFilter>().sharedMesh);
		Assert.False(loader.fireMeshFilter.gameObject.activeSelf);
		var model = Assert.Single(Clones(door));
		// A model sits at the block's centre: block (1, 1, 1) gives 1.5 on each axis.
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), model.transform.localPosition);
		Assert.Equal(loader.transform, model.transform.parent);

		world[2, 2, 2] = new Block(BlockTypes.TNT, 1);
		// A new facing value must replace the model with a turned clone rather than rotate the old
		// one.
		world[1, 1, 1] = new Block(BlockTypes.Door, 2);
		Host.Run(0.2f);
		Assert.True(loader.fireMeshFilter.gameObject.activeSelf);
		Assert.True(model == null);
		var turned = Assert.Single(Clones(door));
		Assert.Equal(90, turned.transform.eulerAngles.y, 3);

		// A change elsewhere rebuilds the chunk, but the unchanged door must keep its model
		// instance.
		world[3, 1, 1] = new Block(BlockTypes.Rock);
		Host.Run(0.2f);
		Assert.Same(turned, Assert.Single(Clones(door)));

		world[1, 1, 1] = new Block(BlockTypes.None);
		Host.Run(0.2f);
		Assert.Empty(Clones(door));
	}

	[Fact]
	public void AChangedBlockIsTickedAfterItsTypesDelay() {
		PlayWorld();
		world[5, 5, 5] = new Block(BlockTypes.Water);
		// The two runs bracket 0.7 to 1.3 times the delay. With a delay of 1 s, there is no water
		// below by 0.65 s, but there is by 1.4 s.
		Host.Run(BlockType.LiquidDelay * 0.7f - 0.05f);
		Assert.Equal(BlockTypes.None, world[5, 4, 5].type);
		Host.Run(BlockType.LiquidDelay * 0.6f + 0.15f);
		Assert.Equal(BlockTypes.Water, world[5, 4, 5].type);
	}

	[Fact]
	public void TntOnFireExplodesWhereAnUnlitOneOnlyTicks() {
		PlayWorld();
		world[3, 3, 3] = new Block(BlockTypes.TNT, 1);
		world[6, 3, 3] = new Block(BlockTypes.TNT, 0);
		Host.Run(BlockType.Fuse * 1.3f + 0.2f);
		var blasts = Clones(explosion);
		Assert.NotEmpty(blasts);
		// Only the lit TNT at (3, 3, 3) explodes; the unlit one at (6, 3, 3) makes no blast.
		Assert.All(blasts, b => Assert.Equal(new Vector3(3, 3, 3), b.transform.position));

		// A loader shown while inactive and then activated ticks each change once.
		Loader().gameObject.SetActive(false);
		world[6, 3, 3] = new Block(BlockTypes.Rock);
		Host.Step();
		Loader().gameObject.SetActive(true);
		world[9, 3, 3] = new Block(BlockTypes.TNT, 1);
		Host.Run(BlockType.Fuse * 1.3f + 0.2f);
		// Exactly one blast at (9, 3, 3), so the reactivated loader did not tick the change twice.
		Assert.Single(Clones(explosion), b => b.transform.position == new Vector3(9, 3, 3));
	}

	[Fact]
	public void RandomTicksReachSpawnersInTheUpperHalfOfAChunk() {
		PlayWorld();
		world.GetChunk(0, 0, 0);
		for (int x = 0; x < Chunk.Size; x++)
			for (int y = 16; y < Chunk.Size; y++)
				for (int z = 0; z < Chunk.Size; z++)
					world[x, y, z] = new Block(BlockTypes.Spawner, (byte)MOBTypes.Zombie);
		Host.Step();
		var spawned = Clones(zombie);
		Assert.Equal(4 * 3, spawned.Length);
		Assert.All(spawned, z => Assert.InRange(z.transform.position.y, 13, 31));
	}

	[Fact]
	public void WithoutAMobManagerSpawnersSpawnNothingAndTheChunkKeepsTicking() {
		PlayWorld(false);
		for (int x = 0; x < Chunk.Size; x++)
			for (int z = 0; z < Chunk.Size; z++)
				world[x, 20, z] = new Block(BlockTypes.Spawner, (byte)MOBTypes.Zombie);
		world[5, 5, 5] = new Block(BlockTypes.Water);
		Host.Run(BlockType.LiquidDelay * 1.3f + 0.2f);
		Assert.Equal(BlockTypes.Water, world[5, 4, 5].type);
		// Invoked methods catch and log exceptions, so an error in ticking shows only in the log.
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void StructuresAreIndexedUnderTheirBiomeAndLayerEachParsedOnce() {
		// The structure file is read from the build output, so it must be copied there.
		var hut = new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", "Structures", "hut.bytes")));
		var loader = new GameObject("Structures").AddComponent<StructureLoader>();
		loader.Structures = new[] {
			new StructureLoader.StructureSpec { biome = Biome.Plains, Placement = new[] {
				new StructureLoader.StructurePlacement { structure = hut, layer = 1, Probability = 50 },
				new StructureLoader.StructurePlacement { structure = hut, layer = 2, Probability = 10 } } },
			new StructureLoader.StructureSpec { biome = Biome.Desert, Placement = new[] {
				new StructureLoader.StructurePlacement { structure = hut, layer = 1, Probability = 5 } } } };
		var index = loader.index;
		// The index is built once and cached, so both reads give the same object.
		Assert.Same(index, loader.index);
		var plains = Assert.Single(index[Biome.Plains, 1]);
		Assert.Equal(50, plains.probability);
		Assert.Equal(new Blocksters.MathLib.Vector3i(3, 2, 3), plains.structure.size);
		Assert.Equal(BlockTypes.Rock.id, plains.structure.blocks[0]);
		// One asset used by two biomes is parsed once and shared.
		Assert.Same(plains.structure, Assert.Single(index[Biome.Desert, 1]).structure);
		Assert.Equal(10, Assert.Single(index[Biome.Plains, 2]).probability);
	}

	[Fact]
	public void TheFpsLabelShowsRateChunksHeapAndCameraColouredByRate() {
		var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.transform.position = new Vector3(1, 2, 3);
		var hud = new GameObject("FPS").AddComponent<HUDFPS>();
		hud.terrain = new GameObject("Terrain").AddComponent<TerrainLoader>();
		hud.terrain.world = new World(new MemoryWorldPersistence("1"));
		hud.terrain.world[0, 0, 0] = new Block(BlockTypes.Rock);
		var label = hud.GetComponent<UILabel>();
		// Steps of 0.02 s give 1 / 0.02 = 50 FPS, shown green. The label swaps y and z, so camera
		// (1, 2, 3) reads (1, 3, 2).
		for (int i = 0; i < 11; i++) Host.Step(0.02f);
		Assert.Matches(@"^50\.00 FPS\n1 Chunks\n[\d.]+ [KM]B\n\(1, 3, 2\)$", label.text);
		Assert.Equal(Color.green, label.color);
		// Steps of 0.075 s give about 13.3 FPS, shown yellow. A 0.2 s step gives 5 FPS, shown red.
		for (int i = 0; i < 3; i++) Host.Step(0.075f);
		Assert.Equal(Color.yellow, label.color);
		Host.Step(0.2f);
		Assert.Equal(Color.red, label.color);
	}

	[Fact]
	public void BlocksPlacedBesideWaterThatFallsIntoTheChunkBelowShowEveryChangedChunk() {
		PlayWorld();
		for (int x = 0; x < Chunk.Size; x++)
			for (int z = 0; z < Chunk.Size; z++)
				world[x, Chunk.Size, z] = new Block(BlockTypes.Water);
		for (int x = 0; x < 6; x++) {
			world[x, Chunk.Size + 9, 0] = new Block(BlockTypes.Rock);
			Host.Step();
		}
		// Blocks are placed while the falling water is still changing chunks. The set of changed
		// chunks must not be altered while it is being enumerated.
		Assert.DoesNotContain("Collection was modified", Log);
	}
}
