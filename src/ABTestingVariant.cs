using UnityEngine;

/// <summary>
/// A variant of an A/B test: its data, and the goals it tracks.
/// </summary>
public abstract class ABTestingVariant : MonoBehaviour {
	public abstract void Activate();
	public abstract void Deactivate();
	public abstract void TrackGoal(string goalName);
	public abstract void TrackGoal(string goalName, int value);
	public abstract void TrackTime(string goalName);
	public abstract string GetDataString(string element, string defaultValue = "");
	public abstract float GetDataFloat(string element, float defaultValue = 0f);
	public abstract bool GetDataBool(string element, bool defaultValue = false);
}
