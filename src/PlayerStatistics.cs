using UnityEngine;

public class PlayerStatistics : MonoBehaviour {

	public Experience experience;
	public DayTimeManager time;
	public UILabel currentLevel;
	public UILabel experienceStats;
	public UILabel daysPassed;

	public void OnEnable () {
		// This subscription is added on every enable and never removed, so enabling the panel
		// again adds another handler.
		experience.LvlUpAction += CollectStats;
		CollectStats();
	}
	
	public void CollectStats () 
	{
        // curLvl counts from zero, so one is added for display.
        currentLevel.text = (experience.curLvl + 1).ToString();
        experienceStats.text = experience.curExp + " / " + experience.maxExp;

        daysPassed.text = time.daysPassed.ToString();	
	}
}
