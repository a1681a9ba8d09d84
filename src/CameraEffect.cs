using UnityEngine;

/// <summary>
/// Moves the camera: by its offset, and shaking for the time of an earthquake.
/// </summary>
public class CameraEffect : MonoBehaviour {
	public Vector3 PositionOffset;
	public bool isEarthQuakeActive;
	public float m_EarthQuakeTime;
	float horizontal, vertical;
	Vector3 rest;

	void Awake() {
		// Offset and shake are always added to this position, which is read only once, here.
		rest = transform.localPosition;
	}

	public void DoEarthQuake(float horizontalAmount, float verticalAmount, float seconds) {
		horizontal = horizontalAmount;
		vertical = verticalAmount;
		m_EarthQuakeTime = seconds;
		isEarthQuakeActive = true;
	}

	public void RefreshSettings() {
		transform.localPosition = rest + PositionOffset;
	}

	void Update() {
		if (isEarthQuakeActive) {
			m_EarthQuakeTime -= Time.deltaTime;
			// The frame the time runs out still sets the position, with no shake, so the camera
			// settles at rest plus offset.
			isEarthQuakeActive = m_EarthQuakeTime > 0;
			Vector3 shake = isEarthQuakeActive ? new Vector3(Random.Range(-horizontal, horizontal), Random.Range(-vertical, vertical), 0) : Vector3.zero;
			transform.localPosition = rest + PositionOffset + shake;
		}
	}
}
