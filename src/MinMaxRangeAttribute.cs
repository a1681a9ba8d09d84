using UnityEngine;

/// <summary>
/// The limits that a MinMaxRange field may be set within.
/// </summary>
public class MinMaxRangeAttribute : PropertyAttribute {
	public float minLimit, maxLimit;

	public MinMaxRangeAttribute(float minLimit, float maxLimit) {
		this.minLimit = minLimit;
		this.maxLimit = maxLimit;
	}
}
