using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The prefs of one character, kept in characters/&lt;name&gt;.json under the data path. The current
/// character is the one the "Character" pref names.
/// </summary>
public class CharPrefs {
	static CharPrefs current;
	readonly string path;
	readonly Dictionary<string, string> prefs;

	CharPrefs(string path) {
		this.path = path;
		// A character with no file starts with empty prefs; nothing is written until Save.
		prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
	}

	static string Folder {
		get { return Path.Combine(Application.persistentDataPath, "characters"); }
	}

	public static IEnumerable<string> GetCharacters() {
		return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.json").Select(Path.GetFileNameWithoutExtension) : Enumerable.Empty<string>();
	}

	public static CharPrefs Current() {
		// Switching the Character pref makes the next call load that character's file; changes the
		// old instance has not saved are never written.
		string path = Path.Combine(Folder, PlayerPrefs.GetString("Character", "Player") + ".json");
		if (current == null || current.path != path) {
			current = new CharPrefs(path);
		}
		return current;
	}

	public void Save() {
		Directory.CreateDirectory(Folder);
		File.WriteAllText(path, JsonSerializer.Serialize(prefs));
	}

	string Get(string key) {
		string value;
		return prefs.TryGetValue(key, out value) ? value : null;
	}

	public float GetFloat(string key, float defaultValue = 0) {
		// A value that does not parse throws rather than giving the default.
		return Get(key) == null ? defaultValue : float.Parse(Get(key), CultureInfo.InvariantCulture);
	}

	public int GetInt(string key, int defaultValue = 0) {
		return Get(key) == null ? defaultValue : int.Parse(Get(key));
	}

	public string GetString(string key, string defaultValue = "") {
		return Get(key) ?? defaultValue;
	}

	public void SetFloat(string key, float value) {
		// "R" keeps enough digits for the text to read back as the same float, in any locale.
		prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}

	public void SetInt(string key, int value) {
		prefs[key] = value.ToString();
	}

	public void SetString(string key, string value) {
		prefs[key] = value;
	}
}
