using Blocksters.MathLib;
using UnityEngine;

/// <summary>
/// The bed the player respawns at, once slept in.
/// </summary>
public class BedLocator : MonoBehaviour {
	public bool hasBed;
	public Vector3i bed;

	public void SetBedSpawn(Vector3i location) {
		bed = location;
		hasBed = true;
	}
}
