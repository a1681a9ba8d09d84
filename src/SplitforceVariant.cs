/*
 * ABTestingVariant whose activation, deactivation and goal tracking do nothing, and whose data
 * getters return the supplied default, so callers always receive their fallback values.
 */
using UnityEngine;

public class SplitforceVariant : ABTestingVariant {
	public override void Activate (){
	}

	public override void Deactivate (){
	}

	public override void TrackGoal (string goalName){
	}

	public override void TrackGoal (string goalName, int value){
	}

	public override void TrackTime (string goalName){
	}

	public override string GetDataString(string element, string defaultValue = ""){
		return defaultValue;
	}

	public override float GetDataFloat(string element, float defaultValue = 0f){
		return defaultValue;
	}

	public override bool GetDataBool(string element, bool defaultValue = false){
		return defaultValue;
	}
}
