// The start: builds, from the game's own classes, what the menu's and the game's scenes hold, plays
// the stand-in's frame loop in real time for some seconds (the first argument, 5 by default), then
// quits as the game does and prints the HUD's labels. The game keeps its data in the folder that
// the second argument names, ./save by default, so a second run finds the world and the character.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Category = InvBaseItem.CreativeCategory;
using Id = InvStat.Identifier;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5;
Host.Reset(Path.GetFullPath(args.Length > 1 ? args[1] : "save"));

TextAsset Data(params string[] path) {
	return new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", Path.Combine(path))));
}

GameObject Inactive(string name, string tag = "Untagged") {
	var go = new GameObject(name) { tag = tag };
	go.SetActive(false);
	return go;
}

T Child<T>(GameObject parent, string name) where T : Component {
	var child = new GameObject(name).AddComponent<T>();
	child.transform.parent = parent.transform;
	return child;
}

// The menu: the world made, or opened when it was made before.
var menu = new GameObject("Menu").AddComponent<WorldManager>();
if (menu.List().Exists(w => w.name == "My World")) menu.Load("My World");
else menu.Create("My World", UIInputSeed.GetUniqueKey(15), WorldMode.Normal);
new GameObject("Gems").AddComponent<DiamondManager>();

// The game: items, the terrain with its chunk prefab, the mobs and the camera.
var items = Inactive("Items");
items.AddComponent<InvDatabase>().database = Data("items.xml");
items.SetActive(true);
var terrainObject = Inactive("Terrain", "Terrain");
var terrain = terrainObject.AddComponent<TerrainLoader>();
terrainObject.AddComponent<FGWorker>();
terrain.worldManager = menu;
terrainObject.SetActive(true);
var mobs = new GameObject("Mobs") { tag = "MOBManager" }.AddComponent<MOBManagement>();
mobs.prefabs = new[] { Inactive("Zombie"), Inactive("Skeleton") };
var chunk = new GameObject("Chunk");
chunk.AddComponent<MeshFilter>();
var chunkLoader = chunk.AddComponent<ChunkLoader>();
chunkLoader.fireMeshFilter = Child<MeshFilter>(chunk, "Fire");
chunkLoader.modelTemplate = new[] { Inactive("Door"), null, Inactive("Teleporter") };
chunkLoader.TntExplosion = Inactive("Explosion");
terrain.chunkPrefab = chunk;
var camera = new GameObject("Main Camera") { tag = "MainCamera" };
camera.AddComponent<Camera>();
var cameraEffect = camera.AddComponent<CameraEffect>();

// The HUD: notifications, the FPS display and the statistics.
var hud = Inactive("HUD");
hud.AddComponent<Notify>().label = Child<UILabel>(hud, "Notification");
Child<HUDFPS>(hud, "FPS").terrain = terrain;
hud.SetActive(true);

// The game's state and windows, and the player's items.
var settingsObject = Inactive("Settings", "Settings");
var settings = settingsObject.AddComponent<Inventory>();
settings.diePanel = Inactive("Die panel");
settings.dieText = Child<UILabel>(settings.diePanel, "Die text");
settings.respawnButton = new GameObject("Respawn");
settings.newGameButton = Inactive("New game");
settings.diamondStore = Inactive("Gem store");
settings.playerLockedRows = settingsObject.AddComponent<LockedRows>();
settings.flight = settingsObject.AddComponent<FlyController>();
settingsObject.SetActive(true);
new GameObject("Fade", typeof(FadeDie)) { tag = "Fade" }.GetComponent<FadeDie>().sprite = settingsObject.AddComponent<UISprite>();
var inventory = new GameObject("Inventory") { tag = "Inventory" }.AddComponent<InventoryCollector>();

// The player: its motor and touch controls, health, hunger, light, saving and statistics.
var player = Inactive("Player", "Player");
player.transform.position = new Vector3(0.5f, 0, 0.5f);
terrain.player = player.transform;
var touch = player.AddComponent<TouchControl>();
touch.moveTouchPad = new GameObject("Stick").AddComponent<UIJoystick>();
touch.cameraPivot = camera.transform;
touch.toolsEffect.handTools = Child<Transform>(camera, "Hand tools");
var equipment = player.AddComponent<InvEquipment>();
player.AddComponent<SphereCollider>().radius = 1.5f;
var attributes = player.AddComponent<CharacterAttributeList>();
attributes.equipment = equipment;
foreach (var id in new[] { Id.Health, Id.Mana, Id.Breath, Id.Hunger, Id.LootDistance, Id.Armor }) {
	var attribute = id <= Id.Hunger ? Child<CharacterAttributeScaled>(player, id.ToString()) : Child<CharacterAttribute>(player, id.ToString());
	attribute.baseMaxValue = id <= Id.Hunger ? 100 : 0;
}
var hungerRegen = Child<CharacterAttributeRegen>(player, "Hunger regen");
var hunger = player.AddComponent<PlayerHunger>();
hunger.attribute = hungerRegen.attribute = attributes.GetScaled(Id.Hunger);
hunger.health = attributes.GetScaled(Id.Health);
hunger.hungerRegen = hungerRegen;
player.AddComponent<AudioSource>();
var health = player.AddComponent<PlayerHealth>();
health.equipment = equipment;
health.attributes = attributes;
health.soundSource = health.earthQuakeSoundSource = player;
health.damageSounds = new[] { new AudioClip { name = "Hit" } };
health.dieSounds = new[] { new AudioClip { name = "Die" } };
health.cameraEffect = cameraEffect;
health.guiShaking = hud.AddComponent<GUIShaking>();
health.flying = settings.flight;
health.dayTime = player.AddComponent<DayTimeManager>();
health.bedLocator = player.AddComponent<BedLocator>();
health.hardcore = player.AddComponent<HardcoreMode>();
health.hardcore.worldManager = menu;
health.inventory = inventory;
health.sleepPrefab = Inactive("Sleep");
health.earthQuakeMinFreaquency = 60;
health.earthQuakeMaxFreaquency = 120;
var head = Child<TerrainNavigator>(player, "Head");
head.transform.localPosition = new Vector3(0, 1.6f, 0);
var light = player.AddComponent<PlayerLight>();
light.equipment = equipment;
light.motor = head;
light.materials = new[] { new Material() };
player.AddComponent<Experience>();
player.AddComponent<TerrainAwareSpawner>().bedLocator = health.bedLocator;
var save = player.AddComponent<PlayerStateSave>();
save.player = player.transform;
save.terrain = terrain;
save.stats = player.AddComponent<StatsCollector>();
save.time = health.dayTime;
save.inventory = settings;
save.playerSpawner = player.GetComponent<TerrainAwareSpawner>();
var statistics = Inactive("Statistics");
statistics.transform.parent = hud.transform;
var panel = statistics.AddComponent<PlayerStatistics>();
panel.experience = player.GetComponent<Experience>();
panel.time = health.dayTime;
panel.currentLevel = Child<UILabel>(statistics, "Level");
panel.experienceStats = Child<UILabel>(statistics, "Experience");
panel.daysPassed = Child<UILabel>(statistics, "Days");
player.SetActive(true);
statistics.SetActive(true);

// The recipe manager with the shipped recipes, a folder a category.
var recipesObject = Inactive("Recipes");
var recipes = recipesObject.AddComponent<RecipeManager>();
foreach (var dir in Directory.GetDirectories(Path.Combine(AppContext.BaseDirectory, "Data", "Recipes", "Table")).OrderBy(d => d)) {
	recipes.categorizedRecipes.Add(new RecipeManager.CategorizedRecipes {
		category = Helper.ParseEnum<Category>(Path.GetFileName(dir)),
		recipes = Directory.GetFiles(dir).OrderBy(f => f).Select(f => new TextAsset(File.ReadAllText(f))).ToArray()
	});
}
recipesObject.SetActive(true);

// The quest manager and its window; the NPC, with its name, gives the shipped quest.
var questObject = Inactive("Quests");
var quests = questObject.AddComponent<QuestManager>();
quests.window = Inactive("Quest window");
quests.textPanel = Inactive("Quest text");
quests.questContent = Child<UILabel>(quests.textPanel, "Quest content");
quests.drawablesContent = Child<UILabel>(quests.window, "Quest drawables");
quests.infoContent = Child<UILabel>(quests.window, "Quest info");
quests.tracker = Child<UILabel>(hud, "Quest tracker");
quests.optionsTable = Child<UITable>(quests.window, "Quest options");
quests.optionTemplate = Inactive("Option");
quests.optionTemplate.AddComponent<UILabel>();
quests.optionTemplate.AddComponent<UIButtonMessage>();
questObject.SetActive(true);
var npc = Inactive("Smith");
var names = npc.AddComponent<NPCNames>();
names.nameList = Data("names.xml");
names.nameLable = Child<UILabel>(hud, "NPC name");
names.firstName = "Smith";
npc.SetActive(true);
quests.StartQuest(Data("Quests", "smith.xml"));

// The frame loop, in real time; then the game quits.
for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds;) {
	Host.Step(1f / 60);
	Thread.Sleep(Math.Max(0, (int)(Time.unscaledTime * 1000 - clock.ElapsedMilliseconds)));
}
Host.Quit();

Console.WriteLine("--- HUD");
foreach (var label in hud.GetComponentsInChildren<UILabel>(true)) {
	Console.WriteLine(label.name + ": " + label.text.Replace("\n", " | "));
}
