using System.Collections.Generic;
using Blocksters.MathLib;
using UnityEngine;

/// <summary>
/// A plant growing on its block; when it was planted is kept in the world's data at its block.
/// </summary>
public class GrowingPlant : MonoBehaviour {
	static readonly List<GrowingPlant> plants = new List<GrowingPlant>();
	public float planted;

	void OnEnable() {
		plants.Add(this);
	}

	void OnDisable() {
		plants.Remove(this);
	}

	public static void SaveData() {
		foreach (var plant in plants) {
			TerrainLoader.instance.world.SetData(Vector3i.Floor(plant.transform.position), plant.planted);
		}
		TerrainLoader.instance.Save();
	}
}
