using UnityEngine;

/// <summary>
/// The world's time in days: where this session started, plus the play time since.
/// </summary>
public class DayTimeManager : MonoBehaviour {
	public float dayLength = 600;
	public float dayStart;

	public float time {
		get { return dayStart + Time.time / dayLength; }
	}

	public int daysPassed {
		get { return (int)time; }
	}

	/// <summary>
	/// Passes that part of a day.
	/// </summary>
	public void Sleep(float fraction) {
		dayStart += fraction;
	}
}
