/*
 * ifMOGA and ifNoMOGA wait until the end of the frame after being enabled, then switch off their
 * object and its children when a controller is present or absent respectively.
 */
using UnityEngine;
using System.Collections;

public class ifMOGA : MonoBehaviour 
{

	void OnEnable()
	{
		StartCoroutine(Enable());
	}

	IEnumerator Enable()
	{
		yield return new WaitForEndOfFrame();

		if(ControllerCheck.hasController) gameObject.SetActiveRecursively(false);
	}
}

public class ifNoMOGA : MonoBehaviour 
{

	void OnEnable()
	{
		StartCoroutine(Enable());
	}

	IEnumerator Enable()
	{
		yield return new WaitForEndOfFrame();

		if(!ControllerCheck.hasController) gameObject.SetActiveRecursively(false);
	}
}
