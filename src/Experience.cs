using System;
using UnityEngine;

/// <summary>
/// The character's level and experience, kept in its prefs; each level asks 100 more than the last.
/// </summary>
public class Experience : MonoBehaviour {
	public int curLvl;
	public int curExp;
	public event Action LvlUpAction;

	public int maxExp {
		get { return 100 * (curLvl + 1); }
	}

	void Awake() {
		curLvl = CharPrefs.Current().GetInt("Level", curLvl);
		curExp = CharPrefs.Current().GetInt("Experience", curExp);
	}

	public void AddExp(int exp) {
		for (curExp += exp; curExp >= maxExp;) {
			curExp -= maxExp;
			curLvl++;
			if (LvlUpAction != null) {
				LvlUpAction();
			}
		}
	}

	public void LvlDown() {
		curLvl = Mathf.Max(0, curLvl - 1);
		curExp = 0;
	}

	/// <summary>
	/// A tenth of the level's experience is lost.
	/// </summary>
	public void LostExp() {
		curExp = Mathf.Max(0, curExp - maxExp / 10);
	}

	public void Save() {
		CharPrefs.Current().SetInt("Level", curLvl);
		CharPrefs.Current().SetInt("Experience", curExp);
	}
}
