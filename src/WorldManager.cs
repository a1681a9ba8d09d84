/*
 * Manages world save folders under persistentDataPath/worlds: Create and Load build an
 * FSWorldPersistence for a named folder, List describes every folder that opens with a seed, and
 * Delete removes one. Names pass through SanitizeName before becoming folder names, the chosen
 * world's sanitized name is kept in PlayerPrefs as DefaultWorld, and the raw name goes into the
 * static loadedWorldName, which the crafting slots use to prefix their per-world PlayerPrefs keys.
 */
using System;
using System.IO;
using Blocksters.Terrain.chunk;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using com.quavarex.i18n;

public class WorldManager : MonoBehaviour {
	public class WorldDescription {
		public string name;
		public string path;

		public DateTime lastAccessTime;

		public string seed;
		public WorldMode mode;
	}

	/// <summary>
	/// Allowed name characters: Cyrillic and Latin letters, digits, underscore, period and space.
	/// </summary>
	private const string ValidCharacters = "абвгдеёжзийклмнопрстуфхцчшщъыьэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯabcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_. ";

	public static string loadedWorldName;

	/// <summary>
	/// Replaces each disallowed character with a space and trims, e.g. "My/World!" becomes "My
	/// World"; a name with no allowed character left throws.
	/// </summary>
	private string SanitizeName(string text)
	{
		StringBuilder sb = new StringBuilder();

		foreach (var c in text)
		{
			if (ValidCharacters.Contains(string.Empty + c))
			{
				sb.Append(c);
			}
			else
			{
				sb.Append(" ");
			}
		}

		string result = sb.ToString().Trim();
		if (result == string.Empty) {
			throw new Exception(T.UI("World: [00FF00]{0}[-], use only letters, numbers or space.", text));
		}

		return result;
	}

	public IWorldPersistence Create(string name, string seed, WorldMode mode)
	{
		// Set before sanitizing and the existence check, so it holds the raw name even if creation
		// then throws.
		loadedWorldName = name;

		string worldsDirectory = Path.Combine(Application.persistentDataPath, "worlds");

		name = SanitizeName(name);

		worldsDirectory = Path.Combine(worldsDirectory, name);
		var d = new DirectoryInfo(worldsDirectory);
		// An existing folder of the sanitized name is never overwritten; creation throws instead.
		if (d.Exists)
		{
			throw new Exception(T.UI("World: [00FF00]{0}[-], already exists. Pick a different name.", name));
		}

		Debug.Log("Storing world in directory " + worldsDirectory);
		var persistence = new FSWorldPersistence(d, seed);
		persistence.Mode = mode;

		PlayerPrefs.SetString("DefaultWorld", name);
		Debug.Log("Saved default world with name: " + PlayerPrefs.GetString("DefaultWorld"));

		return persistence;
	}

	public IWorldPersistence Load(string name)
	{
		loadedWorldName = name;

		string worldsDirectory = Path.Combine(Application.persistentDataPath, "worlds");

		name = SanitizeName(name);

		worldsDirectory = Path.Combine(worldsDirectory, name);
		var d = new DirectoryInfo(worldsDirectory);
		// Loading requires the folder to exist already; no seed is passed, unlike in Create.
		if (!d.Exists)
		{
			throw new Exception(T.UI("World: [00FF00]{0}[-], not found.", name));
		}

		Debug.Log("Storing world in directory " + worldsDirectory);
		var persistence = new FSWorldPersistence(d);

		PlayerPrefs.SetString("DefaultWorld", name);
		Debug.Log("Saved default world with name: " + PlayerPrefs.GetString("DefaultWorld"));

		return persistence;
	}

	/// <summary>
	/// Any failure while opening the folder gives null, which List uses to skip that folder.
	/// </summary>
	private string getSeed(DirectoryInfo d)
	{
		try
		{
			var persistence = new FSWorldPersistence(d);
			return persistence.seed;
		}
		catch
		{
			return null;
		}
	}

	public WorldMode GetMode(DirectoryInfo d)
	{
		var persistence = new FSWorldPersistence(d);
		return persistence.Mode;
	}

	public List<WorldDescription> List()
	{
		string worldsDirectory = Path.Combine(Application.persistentDataPath, "worlds");
		Debug.Log("Searching for worlds in directory " + worldsDirectory);
		var d = new DirectoryInfo(worldsDirectory);
		List<WorldDescription> result = new List<WorldDescription>();
		if (!d.Exists)
		{
			return result;
		}

		// Runs lazily at ToList; each kept folder is opened three times, twice by getSeed and once
		// by GetMode, and an exception from GetMode ends the listing.
		var worlds = d.GetDirectories()
			.Where(d2 => getSeed(d2) != null)
			.Select(d2 => new WorldDescription {
				name = d2.Name,
				path = d2.FullName,
				lastAccessTime = d2.LastAccessTime,
				seed = getSeed(d2),
				mode = GetMode(d2)
			});

		var list = worlds.ToList();

		Debug.Log("Found " + list.Count + " worlds");
		foreach (var w in list)
		{
			Debug.Log("Found world " + w.name);
		}

		return list;
	}

	public void Delete(string name)
	{
		string worldsDirectory = Path.Combine(Application.persistentDataPath, "worlds");

		name = SanitizeName(name);

		worldsDirectory = Path.Combine(worldsDirectory, name);
		var d = new DirectoryInfo(worldsDirectory);
		if (!d.Exists)
		{
			throw new Exception(T.UI("World: [00FF00]{0}[-], not found.", name));
		}

		// DefaultWorld is cleared only when it names the deleted world; the folder is then removed
		// with all its contents.
		String worldName = PlayerPrefs.GetString("DefaultWorld");
		if (worldName == name) {
			Debug.Log("Deleted default world with name: " + PlayerPrefs.GetString("DefaultWorld"));
			PlayerPrefs.DeleteKey("DefaultWorld");
		}

		d.Delete(true);
	}
}
