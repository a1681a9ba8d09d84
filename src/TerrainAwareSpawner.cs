using UnityEngine;

/// <summary>
/// Puts the player where it was last, and on a respawn above its bed or the world's spawn.
/// </summary>
public class TerrainAwareSpawner : MonoBehaviour {
	public BedLocator bedLocator;
	public Vector3 spawn = new Vector3(0.5f, 0, 0.5f);

	void Start() {
		string last = CharPrefs.Current().GetString("Last Position " + WorldManager.loadedWorldName, null);
		if (last != null) {
			string[] xyz = last.Split(' ');
			transform.position = new Vector3(float.Parse(xyz[0]), float.Parse(xyz[1]), float.Parse(xyz[2]));
		}
	}

	public void SaveLastPos() {
		Vector3 p = transform.position;
		CharPrefs.Current().SetString("Last Position " + WorldManager.loadedWorldName, p.x + " " + p.y + " " + p.z);
	}

	void Respawn() {
		transform.position = bedLocator != null && bedLocator.hasBed ? new Vector3(bedLocator.bed.X + 0.5f, bedLocator.bed.Y + 1, bedLocator.bed.Z + 0.5f) : spawn;
	}
}
