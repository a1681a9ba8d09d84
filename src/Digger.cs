using UnityEngine;

/// <summary>
/// Digs blocks: how far the current dig has come, from 0 to 1.
/// </summary>
public class Digger : MonoBehaviour {
	public float percentage;
}
