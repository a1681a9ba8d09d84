using UnityEngine;

/// <summary>
/// The inventory's rows: a first few open, one more for each few levels.
/// </summary>
public class LockedRows : MonoBehaviour {
	public int openRows = 2;
	public int levelsPerRow = 5;
	public int rows = 6;
	public int unlocked;

	public void Init(Experience experience) {
		unlocked = Mathf.Min(rows, openRows + experience.curLvl / levelsPerRow);
	}
}
