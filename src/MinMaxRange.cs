using System;

/// <summary>
/// A range of floats, drawn from at random.
/// </summary>
[Serializable]
public class MinMaxRange {
	public float min, max;

	public float GetRandomValue() {
		return UnityEngine.Random.Range(min, max);
	}
}
