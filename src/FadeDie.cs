using System.Collections;
using UnityEngine;

/// <summary>
/// The screen's fade after death (tag "Fade"): black, then back to the game.
/// </summary>
public class FadeDie : MonoBehaviour {
	public UISprite sprite;

	public void FadeBack(float seconds) {
		StartCoroutine(Back(seconds));
	}

	IEnumerator Back(float seconds) {
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			sprite.color = new Color(0, 0, 0, 1 - t / seconds);
			yield return null;
		}
		sprite.color = Color.clear;
	}
}
