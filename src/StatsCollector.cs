using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character's tallies, such as the mobs killed and the items consumed.
/// </summary>
public class StatsCollector : MonoBehaviour {
	static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

	public static int Count(string stat) {
		int count;
		return stats.TryGetValue(stat, out count) ? count : 0;
	}

	public static void Add(string stat, int count = 1) {
		stats[stat] = Count(stat) + count;
	}
}
