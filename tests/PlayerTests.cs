using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Id = InvStat.Identifier;

/// <summary>
/// Health, hunger, death and respawn, sleep, light, attributes and saving of the player.
/// </summary>
public class PlayerTests : Scene {
	GameObject player;
	PlayerHealth health;
	CharacterAttributeList attributes;
	InventoryCollector inventory;
	Inventory settings;
	CharacterMotor motor;

	float Value(Id id) {
		return attributes.GetScaled(id).value;
	}

	/// <summary>The game scene's player, standing on rock in a world of the mode.</summary>
	void Play(WorldMode mode = WorldMode.Normal, int quakeEvery = 1000) {
		var menu = new GameObject("Menu").AddComponent<WorldManager>();
		// Play may run twice in one test or after a reset, so an existing world of that mode is
		// loaded.
		if (menu.List().Exists(w => w.name == "Life " + mode)) menu.Load("Life " + mode);
		else menu.Create("Life " + mode, "1", mode);
		new GameObject("Terrain").AddComponent<TerrainLoader>();
		Items();
		var go = Inactive("Settings");
		go.tag = "Settings";
		settings = go.AddComponent<Inventory>();
		settings.diePanel = Inactive("Die panel");
		settings.dieText = go.AddComponent<UILabel>();
		settings.respawnButton = new GameObject("Respawn");
		settings.newGameButton = Inactive("New game");
		go.SetActive(true);
		new GameObject("Fade") { tag = "Fade" }.AddComponent<FadeDie>().sprite = go.AddComponent<UISprite>();
		inventory = new GameObject("Inventory") { tag = "Inventory" }.AddComponent<InventoryCollector>();
		player = Inactive("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(3.5f, 0, 3.5f);
		motor = player.AddComponent<CharacterMotor>();
		var equipment = player.AddComponent<InvEquipment>();
		player.AddComponent<SphereCollider>().radius = 1.5f;
		attributes = player.AddComponent<CharacterAttributeList>();
		attributes.equipment = equipment;
		// id <= Id.Hunger relies on Health, Mana and Breath coming before Hunger in the enum;
		// reordering changes which attributes are scaled.
		foreach (var id in new[] { Id.Health, Id.Mana, Id.Breath, Id.Hunger, Id.LootDistance, Id.Armor }) {
			var attribute = id <= Id.Hunger ? new GameObject(id.ToString()).AddComponent<CharacterAttributeScaled>() : new GameObject(id.ToString()).AddComponent<CharacterAttribute>();
			attribute.transform.parent = player.transform;
			attribute.baseMaxValue = id <= Id.Hunger ? 100 : 0;
		}
		var regen = new GameObject("Hunger regen").AddComponent<CharacterAttributeRegen>();
		regen.transform.parent = player.transform;
		var hunger = player.AddComponent<PlayerHunger>();
		// Hunger and its regeneration share one attribute.
		hunger.attribute = regen.attribute = (CharacterAttributeScaled)attributes[Id.Hunger];
		hunger.health = (CharacterAttributeScaled)attributes[Id.Health];
		hunger.hungerRegen = regen;
		health = player.AddComponent<PlayerHealth>();
		health.equipment = equipment;
		health.attributes = attributes;
		health.soundSource = health.earthQuakeSoundSource = player;
		player.AddComponent<AudioSource>();
		health.damageSounds = new[] { new AudioClip { name = "ouch" } };
		health.dieSounds = new[] { new AudioClip { name = "argh" } };
		health.cameraEffect = new GameObject("Camera").AddComponent<CameraEffect>();
		health.guiShaking = new GameObject("HUD").AddComponent<GUIShaking>();
		health.flying = player.AddComponent<FlyController>();
		health.dayTime = player.AddComponent<DayTimeManager>();
		health.bedLocator = player.AddComponent<BedLocator>();
		health.hardcore = player.AddComponent<HardcoreMode>();
		health.hardcore.worldManager = GameObject.Find("Menu").GetComponent<WorldManager>();
		health.inventory = inventory;
		health.sleepPrefab = new GameObject("Sleep");
		// A min and max one apart pin the quake interval.
		health.earthQuakeMinFreaquency = quakeEvery;
		health.earthQuakeMaxFreaquency = quakeEvery + 1;
		player.AddComponent<Experience>();
		player.AddComponent<TerrainAwareSpawner>().bedLocator = health.bedLocator;
		player.SetActive(true);
		// One frame lets the player's components start.
		Host.Step();
	}

	void Wear(string name, int count = 1) {
		player.GetComponent<InvEquipment>().Equip(InvDatabase.CreateItem(name, 0, count));
	}

	[Fact]
	public void ArmourLessensHitsToNoLessThanFiveAndWearsTheWornItems() {
		Play();
		Wear("Helmet", 20);
		// 10.1 seconds passes the ten seconds in which nothing hurts.
		Host.Run(10.1f);
		health.Attacked(-12, null, null);
		// The helmet lessens the hit of 12 to the minimum of 5, leaving 95, and wears one of the
		// twenty helmets.
		Assert.Equal(95, Value(Id.Health));
		Assert.Equal(19, player.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Hat).count);
		Assert.True(health.damageSound.isPlaying && health.guiShaking.shake);
		health.Attacked(-30, null, null);
		// A hit of 30 costs 20 here and wears two more helmets.
		Assert.Equal(75, Value(Id.Health));
		Assert.Equal(17, player.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Hat).count);
		health.Attacked(-10, null, null, InvEffect.Identifier.HungerMagic);
		Assert.Equal(75, Value(Id.Health));
		// The magic hit takes 10 from hunger instead of health; with the drain since start, hunger
		// is left between 89 and 90.
		Assert.InRange(Value(Id.Hunger), 89, 90);
		health.equippedShield = player.AddComponent<Shield>();
		health.equippedShield.raised = true;
		// A raised shield stops the whole hit.
		health.Attacked(-30, null, null);
		Assert.Equal(75, Value(Id.Health));
	}

	[Fact]
	public void NothingHurtsForTenSecondsAfterStartNorEverInCreative() {
		Play();
		health.Attacked(-30, null, null);
		Assert.Equal(100, Value(Id.Health));
		Play(WorldMode.Creative);
		Host.Run(10.1f);
		health.Attacked(-30, null, null);
		Assert.Equal(100, Value(Id.Health));
	}

	[Fact]
	public void AtZeroThePlayerDiesOnceAndARespawnCostsExperienceUnlessPremiumOrRewarded() {
		Play();
		Host.Run(10.1f);
		var experience = player.GetComponent<Experience>();
		experience.curExp = 50;
		// The player dies away from the spawn, so the respawn position is checked.
		player.transform.position = new Vector3(9, 0, 9);
		health.Attacked(-150, null, null);
		Assert.True(health.IsDead());
		Assert.Equal("argh", health.damageSound.clip.name);
		Assert.False(player.GetComponent<SphereCollider>().enabled);
		Assert.True(settings.diePanel.activeSelf);

		player.SendMessage("RespawnPlayer");
		Assert.False(health.IsDead() || settings.diePanel.activeSelf);
		Assert.Equal(100, Value(Id.Health));
		Assert.Equal(new Vector3(0.5f, 0, 0.5f), player.transform.position);
		// The respawn costs 10 of the 50 experience.
		Assert.Equal(40, experience.curExp);
		player.SendMessage("RewardedRespawnPlayer");
		// Premium is revoked again so it does not carry into later tests.
		Receipts.Grant(IfPremium.Sku);
		player.SendMessage("RespawnPlayer");
		Receipts.Revoke(IfPremium.Sku);
		Assert.Equal(40, experience.curExp);
		health.Attacked(-150, null, null);
		// After a respawn the player is again unhurt by hits.
		Assert.Equal(100, Value(Id.Health));
	}

	[Fact]
	public void InHardcoreADragonHeartLevelsDownAndWithoutOneEverythingIsDroppedAndTheWorldResetForGood() {
		Play(WorldMode.Hardcore);
		Host.Run(10.1f);
		var experience = player.GetComponent<Experience>();
		experience.curLvl = 3;
		inventory.Collect("Dragon Heart", 0, 1);
		inventory.Collect("Rock", 0, 5);
		health.Attacked(-150, null, null);
		Assert.Equal("Leveling down...", settings.dieText.text);
		Assert.Equal(2, experience.curLvl);
		// The dragon heart is used up and a level lost; the other items drop at the player's
		// block.
		Assert.Empty(inventory.items);
		var loot = (List<LootItem>)TerrainLoader.instance.world.GetData(new Vector3i(3, 0, 3));
		Assert.Equal("Rock", Assert.Single(loot).name);

		player.SendMessage("RespawnPlayer");
		Host.Run(10.1f);
		// The marker shows that game over deletes the world's saved files.
		TerrainLoader.instance.world.persistence.Save("marker", 1);
		var terrain = TerrainLoader.instance;
		// The terrain needs its tag and a chunk prefab for the world to be rebuilt on reset.
		terrain.gameObject.tag = "Terrain";
		terrain.chunkPrefab = new GameObject("Chunk", typeof(MeshFilter));
		terrain.chunkPrefab.AddComponent<ChunkLoader>().fireMeshFilter = new GameObject("Fire").AddComponent<MeshFilter>();
		terrain.world[40, 0, 5] = new Block(BlockTypes.Rock);
		health.Attacked(-150, null, null);
		Assert.Equal("Game Over", settings.dieText.text);
		Assert.True(settings.newGameButton.activeSelf);
		Assert.Throws<System.IO.FileNotFoundException>(() => TerrainLoader.instance.world.persistence.LoadFloat("marker"));
		Host.Step();
		Assert.DoesNotContain(Object.FindObjectsOfType<ChunkLoader>(), l => l.chunk != null && l.chunk.wx == Chunk.Size);
		// Saving after the reset and loading again shows the old block and loot are gone for good.
		terrain.Save();
		Host.Reset(dataPath);
		Play(WorldMode.Hardcore);
		Assert.Equal(BlockTypes.None, TerrainLoader.instance.world[40, 0, 5].type);
		Assert.Null(TerrainLoader.instance.world.GetData(new Vector3i(3, 0, 3)));
	}

	[Fact]
	public void SleepingSetsTheSpawnCostsHungerPassesTheNightAndRefills() {
		Play();
		Host.Run(10.1f);
		health.Attacked(-30, null, null);
		health.Sleep(new BlockHit { location = new Vector3i(2, 0, 2) });
		Host.Run(2.1f);
		Assert.Equal(100, Value(Id.Health));
		Assert.InRange(Value(Id.Hunger), 89, 90);
		// Sleep moves the day to 0.33 plus the fraction of a day played so far.
		Assert.Equal(0.33f + Time.time / health.dayTime.dayLength, health.dayTime.time, 4);
		player.SendMessage("RewardedRespawnPlayer");
		// The bed becomes the spawn, one block above it.
		Assert.Equal(new Vector3(2.5f, 1, 2.5f), player.transform.position);
	}

	[Fact]
	public void EarthquakesShakeTheCameraAndHurtAGroundedPlayer() {
		Play(quakeEvery: 1);
		Host.Run(20);
		Assert.True(motor.grounded);
		Assert.True(Value(Id.Health) < 100);
		Assert.Contains("Analytics: Earthquake", Log);
	}

	[Fact]
	public void TheLootRadiusFollowsTheLootDistanceAndLevelUpsRaiseAndFillTheMaximum() {
		Play();
		Wear("Loot Ring");
		// The ring raises the loot radius from the 1.5 set here to 3.5.
		Assert.Equal(3.5f, player.GetComponent<SphereCollider>().radius);
		health.HealthLevelUp(20);
		Assert.Equal(120, Value(Id.Health));
		// A level-up raises the maximum by 20, fills it, and saves it for the current character.
		Assert.Equal(120, CharPrefs.Current().GetFloat("Max Health"));
	}

	[Fact]
	public void HungerDrainsTwiceAsFastInHardcoreAndStarvingCostsHealth() {
		Play();
		Host.Run(10.1f);
		// Hunger drains 0.05 a second, twice that in hardcore.
		Assert.Equal(100 - 10 * 0.05f, Value(Id.Hunger), 3);
		Play(WorldMode.Hardcore);
		Host.Run(10.1f);
		Assert.Equal(100 - 10 * 0.1f, Value(Id.Hunger), 3);
		attributes.GetScaled(Id.Hunger).value = 0;
		Host.Run(2);
		// Two seconds starving give three hits of 5.
		Assert.Equal(100 - 3 * 5, Value(Id.Health));
	}

	[Fact]
	public void AnAttributesBaseMaximumIsKeptPerCharacterAndMovesItsMaximum() {
		var attribute = Inactive("Stamina").AddComponent<CharacterAttribute>();
		int told = 0;
		attribute.OnMaxValueChanged += () => told++;
		attribute.baseMaxValue = 100;
		attribute.maxValue = 130;
		attribute.baseMaxValue = 120;
		// The base moving from 100 to 120 moves the maximum from 130 to 150; all three changes are
		// told.
		Assert.Equal(new[] { 150f, 3 }, new[] { attribute.maxValue, told });
		attribute.Save();
		var again = Inactive("Stamina").AddComponent<CharacterAttribute>();
		again.Load();
		// Only the base is saved; a loaded attribute starts its maximum from it.
		Assert.Equal(new[] { 120f, 120f }, new[] { again.baseMaxValue, again.maxValue });
	}

	[Fact]
	public void TheHeadsLightComesFromWornItemsWithTheWaterRulesAndAMinimum() {
		Play();
		var light = player.AddComponent<PlayerLight>();
		light.equipment = player.GetComponent<InvEquipment>();
		light.motor = new GameObject("Head").AddComponent<TerrainNavigator>();
		light.motor.transform.position = new Vector3(3.5f, 1, 3.5f);
		light.materials = new[] { new Material() };
		Host.Step();
		// With nothing worn, the light is still 1.
		Assert.Equal(1, light.materials[0].GetFloat("_TorchIntensity"), 4);
		Wear("Hand Torch");
		light.HeadEnterBlock(light.motor.block);
		Assert.Equal(new Color(1, 0.5f, 0), light.materials[0].GetColor("_TorchColor"));
		TerrainLoader.instance.world[5, 1, 3] = new Block(BlockTypes.Water);
		light.motor.transform.position = new Vector3(5.5f, 1, 3.5f);
		Host.Step();
		// In water the torch's orange turns white; the trident makes it blue.
		Assert.Equal(new Color(1, 1, 1), light.materials[0].GetColor("_TorchColor"));
		Wear("Trident");
		light.UpdateLight();
		Assert.Equal(new Color(0, 0, 1), light.materials[0].GetColor("_TorchColor"));
	}

	[Fact]
	public void ThePlayerLoadsAfterTheFirstFrameAndSavesOnQuitWithItsPlants() {
		Play();
		var touch = player.AddComponent<TouchControl>();
		touch.toolsEffect.handTools = player.transform;
		// Prefs and save files are written before the save object wakes; they are read after its
		// first frame.
		PlayerPrefs.SetFloat("Tilt Calibrate X", 0.25f);
		TerrainLoader.instance.world.persistence.Save("time.dat", 2.5f);
		settings.playerLockedRows = settings.gameObject.AddComponent<LockedRows>();
		var go = Inactive("Save");
		var save = go.AddComponent<PlayerStateSave>();
		save.terrain = TerrainLoader.instance;
		save.stats = go.AddComponent<StatsCollector>();
		save.time = health.dayTime;
		save.inventory = settings;
		save.playerSpawner = player.GetComponent<TerrainAwareSpawner>();
		go.AddComponent<Experience>();
		var hud = Inactive("HUD");
		hud.AddComponent<Notify>().label = hud.AddComponent<UILabel>();
		hud.SetActive(true);
		go.SetActive(true);
		Host.Step();
		Assert.Equal(new[] { 2.5f, 0.25f, 2 }, new[] { health.dayTime.dayStart, touch.tilt.calibrate.x, settings.playerLockedRows.unlocked });

		player.GetComponent<Experience>().AddExp(150);
		player.transform.position = new Vector3(6.5f, 0, 6.5f);
		var plant = new GameObject("Plant").AddComponent<GrowingPlant>();
		plant.transform.position = new Vector3(2.5f, 0, 2.5f);
		plant.planted = 7;
		Host.Quit();
		Assert.Equal("Saving...", hud.GetComponent<UILabel>().text);
		Host.Reset(dataPath);
		Play();
		Assert.Equal(new[] { 1, 50 }, new[] { player.GetComponent<Experience>().curLvl, player.GetComponent<Experience>().curExp });
		Assert.Equal(new Vector3(6.5f, 0, 6.5f), player.transform.position);
		// The day advances by the time played over 600.
		Assert.Equal(2.5f + Time.time / 600, TerrainLoader.instance.world.persistence.LoadFloat("time.dat"), 2);
		// The plant's value is stored at its block.
		Assert.Equal(7f, TerrainLoader.instance.world.GetData(new Vector3i(2, 0, 2)));
	}

	[Fact]
	public void TheStatisticsPanelShowsLevelExperienceAndDaysAgainOnEachLevelUp() {
		Play();
		var go = Inactive("Statistics");
		var statistics = go.AddComponent<PlayerStatistics>();
		statistics.experience = player.GetComponent<Experience>();
		statistics.time = health.dayTime;
		statistics.currentLevel = Label("Level");
		statistics.experienceStats = Label("Experience");
		statistics.daysPassed = Label("Days");
		health.dayTime.dayStart = 3;
		go.SetActive(true);
		Assert.Equal(new[] { "1", "0 / 100", "3" }, new[] { statistics.currentLevel.text, statistics.experienceStats.text, statistics.daysPassed.text });
		statistics.experience.AddExp(120);
		// 120 experience at level 1, which needs 100, leaves level 2 with 20 of 200.
		Assert.Equal(new[] { "2", "20 / 200" }, new[] { statistics.currentLevel.text, statistics.experienceStats.text });
		go.SetActive(false);
		statistics.experience.AddExp(200);
		// An inactive panel is not updated; it catches up on enable: 220 experience reaches level
		// 3 with 20 of 300.
		Assert.Equal("2", statistics.currentLevel.text);
		go.SetActive(true);
		Assert.Equal(new[] { "3", "20 / 300" }, new[] { statistics.currentLevel.text, statistics.experienceStats.text });
	}

	static UILabel Label(string name) {
		return new GameObject(name).AddComponent<UILabel>();
	}
}
