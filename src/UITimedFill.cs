using System;
using UnityEngine;

/// <summary>
/// Fills its sprite as the time from start to final passes, and tells OnComplete once the final
/// time has come while it is enabled.
/// </summary>
public class UITimedFill : MonoBehaviour {
	public DateTime startTime;
	public DateTime finalTime;
	public UIFilledSprite sprite;
	public event Action OnComplete;

	DateTime completed;

	void Update() {
		DateTime now = DateTime.Now;
		if (sprite != null) {
			sprite.fillAmount = finalTime > startTime ? Mathf.Clamp01((float)((now - startTime).TotalSeconds / (finalTime - startTime).TotalSeconds)) : 1;
		}
		if (now >= finalTime && completed != finalTime) {
			completed = finalTime;
			if (OnComplete != null) {
				OnComplete();
			}
		}
	}
}
