using UnityEngine;

/// <summary>
/// A shield stops a hit while it is raised.
/// </summary>
public class Shield : MonoBehaviour {
	public bool raised;

	public bool Protect() {
		return raised;
	}
}
