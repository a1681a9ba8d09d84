using UnityEngine;

/// <summary>
/// Places what is spawned: at its reach ahead of the player, with its sound. It receives the
/// summoner's Placed and Placing messages.
/// </summary>
public class SpawnPlacer : MonoBehaviour {
	public float reach = 3;
	public AudioClip placeSound;

	void Placed(Ray ray) {
	}

	void Placing() {
	}
}
