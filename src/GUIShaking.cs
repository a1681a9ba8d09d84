using UnityEngine;

/// <summary>
/// Shakes the HUD while shake is set.
/// </summary>
public class GUIShaking : MonoBehaviour {
	public bool shake;
	public float amount = 5;

	void Update() {
		transform.localPosition = shake ? Random.insideUnitSphere * amount : Vector3.zero;
	}
}
