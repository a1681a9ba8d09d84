using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class WorldTests : Scene {
	static WorldManager Manager() {
		return new GameObject("Menu").AddComponent<WorldManager>();
	}

	[Fact]
	public void WorldsAreCreatedListedLoadedAndDeleted() {
		var manager = Manager();
		// A folder that is not a world is not listed.
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "worlds", "Not a world"));
		// "/" turns to a space and "!" is dropped, giving "My World", which also becomes the
		// default.
		manager.Create("My/World!", "seed1", WorldMode.Creative);
		Assert.Equal("My World", PlayerPrefs.GetString("DefaultWorld"));
		var world = Assert.Single(manager.List());
		Assert.Equal(new[] { "My World", "seed1", "Creative" }, new[] { world.name, world.seed, world.mode.ToString() });
		var loaded = manager.Load("My World");
		Assert.Equal(WorldMode.Creative, loaded.Mode);

		manager.Delete("My World");
		Assert.Empty(manager.List());
		// Deleting the default world clears the key.
		Assert.False(PlayerPrefs.HasKey("DefaultWorld"));
	}

	[Fact]
	public void TakenEmptyAndMissingNamesAreRefusedAndOnlyTheDefaultWorldClearsTheKey() {
		var manager = Manager();
		manager.Create("A", "1", WorldMode.Normal);
		Assert.Equal("World: [00FF00]A[-], already exists. Pick a different name.", Assert.Throws<Exception>(() => manager.Create("A", "2", WorldMode.Normal)).Message);
		// A name made only of refused characters is rejected.
		Assert.Equal("World: [00FF00]?![-], use only letters, numbers or space.", Assert.Throws<Exception>(() => manager.Create("?!", "3", WorldMode.Normal)).Message);
		Assert.Equal("World: [00FF00]B[-], not found.", Assert.Throws<Exception>(() => manager.Load("B")).Message);
		manager.Create("B", "4", WorldMode.Normal);
		// Deleting a world that is not the default leaves the key on "B".
		manager.Delete("A");
		Assert.Equal("B", PlayerPrefs.GetString("DefaultWorld"));
	}

	GameObject question, worldList, exception;
	UIWorldStorage list;
	GameObject remover;

	WorldManager Menu() {
		var manager = Manager();
		var menu = manager.gameObject.AddComponent<MenuAction>();
		menu.question = question = new GameObject("Question");
		menu.worldList = worldList = new GameObject("Worlds");
		remover = Inactive("Remover");
		var remuver = remover.AddComponent<WorldRemuver>();
		remuver.worldManager = manager;
		remuver.menuAction = manager.gameObject;
		remuver.exeption = exception = Inactive("Exception");
		remuver.exeptionMessage = exception.AddComponent<UILabel>();
		list = remuver.worldList = worldList.AddComponent<UIWorldStorage>();
		list.worldManager = manager;
		list.remover = remover;
		list.entryPrefab = new GameObject("Entry");
		list.entryPrefab.AddComponent<UILabel>();
		var delete = new GameObject("Delete").AddComponent<UIButtonMessage>();
		delete.transform.parent = list.entryPrefab.transform;
		delete.target = list.gameObject;
		delete.functionName = "OnDelete";
		remover.SetActive(true);
		return manager;
	}

	[Fact]
	public void DeletingFromTheWorldListRemovesTheWorldAndRefillsTheList() {
		var manager = Menu();
		manager.Create("A", "1", WorldMode.Normal);
		manager.Create("B", "2", WorldMode.Normal);
		list.Refresh();
		Assert.Equal("A", list.transform.Find("A").GetComponent<UILabel>().text);

		// The entry's first child is its Delete button, which sends OnDelete to the list.
		list.transform.Find("A").GetChild(0).SendMessage("OnClick");
		remover.SendMessage("DeleteWorld");
		Assert.Equal("B", Assert.Single(manager.List()).name);
		// The list empties on the next frame and refills only after 0.3 seconds.
		Host.Step();
		Assert.Equal(0, list.transform.childCount);
		Host.Run(0.3f);
		Assert.Equal("B", Assert.Single(list.transform.Cast<Transform>()).name);
		Assert.False(question.activeSelf);
		Assert.True(worldList.activeSelf);
	}

	[Fact]
	public void AFailedDeleteShowsTheErrorInsteadOfTheList() {
		Menu();
		remover.SendMessage("WorldName", "Gone");
		remover.SendMessage("DeleteWorld");
		Assert.True(exception.activeSelf);
		Assert.Contains("World: [00FF00]Gone[-], not found.", exception.GetComponent<UILabel>().text);
		Assert.False(question.activeSelf || worldList.activeSelf);
	}

	SignNames PlaySigns() {
		new GameObject("Terrain").AddComponent<TerrainLoader>();
		var go = Inactive("Signs");
		var names = go.AddComponent<SignNames>();
		names.signInputLabel = go.AddComponent<UILabel>();
		names.currentSign = new GameObject("Sign").AddComponent<Sign>();
		names.currentSign.label = names.currentSign.gameObject.AddComponent<UILabel>();
		go.SetActive(true);
		Host.Step();
		return names;
	}

	[Fact]
	public void EachSignPositionKeepsOneTextAcrossReopeningTheWorld() {
		Manager().Create("Signs", "seed", WorldMode.Normal);
		var window = new GameObject("Sign window");
		new GameObject("Settings").AddComponent<Inventory>().openWindow = window;
		var names = PlaySigns();
		names.currentSignPosition = new Vector3i(1, 2, 3);
		foreach (var text in new[] { "Home", "Mine" }) {
			names.signInputLabel.text = text;
			names.OnChangeSignText();
		}
		Assert.Equal("Mine", names.currentSign.label.text);
		Assert.False(window.activeSelf);
		// Quit saves the world; Reset reloads from the same data path.
		Host.Quit();

		Host.Reset(dataPath);
		// Signs are cleared so the one found after reloading must come from the saved world.
		SignNames.signs = new List<SignNames.SignData>();
		PlaySigns();
		var sign = Assert.Single(SignNames.signs);
		Assert.Equal("Mine", sign.text);
		Assert.Equal(new Vector3i(1, 2, 3), sign.position);

		SignNames.signs = null;
		// OnReloadWorld reads the signs again after they were set to null.
		GameObject.Find("Signs").SendMessage("OnReloadWorld");
		Host.Step();
		Assert.Single(SignNames.signs);
	}

	InstallVersion Version(string text) {
		var go = Inactive("Version");
		var version = go.AddComponent<InstallVersion>();
		version.version = new TextAsset(text);
		version.worldManager = go.AddComponent<WorldManager>();
		go.SetActive(true);
		return version;
	}

	[Fact]
	public void TheInstallVersionComesFromTheVersionTextOnceAndIsKept() {
		var version = Version("9.3.1-beta");
		var culture = CultureInfo.CurrentCulture;
		// With comma as the decimal separator, "9.3.1-beta" must still read as 9.3.
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try {
			Assert.Equal(9.3f, InstallVersion.Get());
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		// Creating a world later leaves the kept version unchanged.
		version.worldManager.Create("Later", "1", WorldMode.Normal);
		Assert.Equal(9.3f, InstallVersion.Get());
	}

	[Fact]
	public void AnInstallVersionPrefOrEarlierCharactersOrWorldsComeFirst() {
		var version = Version("9.3");
		PlayerPrefs.SetString("Install Version", "10.2");
		Assert.Equal(10.2f, InstallVersion.Get());

		// Both prefs are cleared so Get works out the version again; an existing world makes it 8.
		PlayerPrefs.DeleteKey("Inst Version");
		PlayerPrefs.DeleteKey("Install Version");
		version.worldManager.Create("Old", "1", WorldMode.Normal);
		Assert.Equal(8, InstallVersion.Get());

		PlayerPrefs.DeleteKey("Inst Version");
		version.worldManager.Delete("Old");
		// With no world left, a saved character also gives 8.
		CharPrefs.Current().Save();
		Assert.Equal(8, InstallVersion.Get());
	}

	[Fact]
	public void TheFakeWorldIsRockBelowZeroAndAirAbove() {
		var world = new FakeWorld();
		world[0, 0, 0] = new Block(BlockTypes.Rock);
		// (0,0,0) still reads None after the write: blocks depend only on height.
		Assert.Equal(new[] { "Rock", "None" }, new[] { world[0, -1, 0].type.name, world[new Vector3i(0, 0, 0)].type.name });
	}
}
