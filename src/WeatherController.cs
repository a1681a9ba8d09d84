using UnityEngine;

/// <summary>
/// Whether it rains or snows.
/// </summary>
public class WeatherController : MonoBehaviour {
	public static bool isWeather;
}
