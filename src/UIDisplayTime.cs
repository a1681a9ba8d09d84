using System;
using UnityEngine;

/// <summary>
/// Shows the time left until the final time.
/// </summary>
public class UIDisplayTime : MonoBehaviour {
	public DateTime finalTime;
	public UILabel label;

	void Update() {
		TimeSpan left = finalTime - DateTime.Now;
		label.text = left > TimeSpan.Zero ? string.Format("{0}:{1:00}", (int)left.TotalMinutes, left.Seconds) : "0:00";
	}
}
