using Blocksters.MathLib;
using UnityEngine;

/// <summary>
/// Spawns the mobs (tag "MOBManager"): a prefab per mob kind.
/// </summary>
public class MOBManagement : MonoBehaviour {
	public GameObject[] prefabs;

	public void SpawnSpawner(Vector3i position, MOBTypes type) {
		Instantiate(prefabs[(int)type], new Vector3(position.X + 0.5f, position.Y, position.Z + 0.5f), Quaternion.identity);
	}
}
