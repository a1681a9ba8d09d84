using UnityEngine;

/// <summary>
/// Shows a screen (the prefab, in the colour) for the fade's time.
/// </summary>
public static class Fade {
	public static void DoFade(Color color, float fadeIn, float hold, float fadeOut, GameObject prefab) {
		GameObject screen = Object.Instantiate(prefab);
		var sprite = screen.GetComponent<UISprite>();
		if (sprite != null) {
			sprite.color = color;
		}
		Object.Destroy(screen, fadeIn + hold + fadeOut);
	}
}
