/*
 * ABTestingManager whose status follows an initialisation callback: a failure sets Failed, a
 * success sets Enabled, and both paths call ActivateInit. Destroying the component resets the
 * status to Disabled.
 */
using UnityEngine;
using System.Collections;

public class SplitforceManager : ABTestingManager {

	void SplitforceInitialised (bool isFailed, Hashtable additionalData){
		if(isFailed){
			_status = TestingStatus.Failed;
			Debug.LogWarning("SPLITFORCE: Init FAILED", gameObject);
		} else {
			_status = TestingStatus.Enabled;
			Debug.Log("SPLITFORCE: Init SUCCESS", gameObject);
		}
		ActivateInit();
	}

	protected override void Activate(){
	}

	void OnDestroy(){
		_status = TestingStatus.Disabled;
	}
}
