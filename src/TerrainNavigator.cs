using System;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

/// <summary>
/// The block its object (the player's head) is in; EnterBlock is told when that changes.
/// </summary>
public class TerrainNavigator : MonoBehaviour {
	public Block block;
	public event Action<Block> EnterBlock;
	Vector3i? at;

	void Update() {
		Vector3i now = Vector3i.Floor(transform.position);
		if (TerrainLoader.instance == null || TerrainLoader.instance.world == null || now == at) {
			return;
		}
		at = now;
		block = TerrainLoader.instance.world[now];
		if (EnterBlock != null) {
			EnterBlock(block);
		}
	}
}
