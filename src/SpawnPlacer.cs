using UnityEngine;

/// <summary>
/// Places what is spawned: at reach along the ray it is given, with its sound.
/// </summary>
public class SpawnPlacer : MonoBehaviour {
	public float reach = 3;
	public AudioClip placeSound;
	public Vector3 target;
	public bool placing;

	void Placed(Ray ray) {
		target = ray.origin + ray.direction * reach;
	}

	void Placing() {
		placing = true;
	}
}
