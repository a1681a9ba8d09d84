using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The character's tallies, such as the mobs killed and the items consumed, kept in its prefs.
/// </summary>
public class StatsCollector : MonoBehaviour {
	static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

	void Awake() {
		stats.Clear();
		foreach (var stat in CharPrefs.Current().GetString("Stats").Split('\n').Where(s => s.Contains('='))) {
			stats[stat.Split('=')[0]] = int.Parse(stat.Split('=')[1]);
		}
	}

	public void Save() {
		CharPrefs.Current().SetString("Stats", string.Join("\n", stats.Select(s => s.Key + "=" + s.Value)));
	}

	public static int Count(string stat) {
		int count;
		return stats.TryGetValue(stat, out count) ? count : 0;
	}

	public static void Add(string stat, int count = 1) {
		stats[stat] = Count(stat) + count;
	}
}
