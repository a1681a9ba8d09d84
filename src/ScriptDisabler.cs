/*
 * On Awake, disables the listed scripts and colliders when the platforms list includes Standalone
 * or NotIAP, then removes itself.
 */
using UnityEngine;

public class ScriptDisabler : MonoBehaviour {
	public enum Platform{
		Standalone, 
		Mobile, 
		NotIAP, 
		IfIAP
	}
	public Platform[] platforms;
	public MonoBehaviour[] scripts;
	public BoxCollider[] colliders;

	void Awake(){
		foreach(var platform in platforms){
			switch(platform){
			case Platform.Standalone:
				DisableScripts();
				break;
			case Platform.Mobile:
				break;
			case Platform.NotIAP:
				DisableScripts();
				break;
			case Platform.IfIAP:
				break;
			}
		}
		// Destroys only this component; the game object and the other scripts stay.
		Destroy(this);
	}

	void DisableScripts(){
		foreach(var script in scripts){
			script.enabled = false;
		}
		if(colliders.Length > 0){
			foreach(var collider in colliders){
				collider.enabled = false;
			}
		}
	}
}
