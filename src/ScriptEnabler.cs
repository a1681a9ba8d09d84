/*
 * On Awake, enables the listed scripts when the platforms list includes Standalone or NotIAP;
 * Mobile entries do nothing, and the component then destroys itself.
 */
using UnityEngine;

public class ScriptEnabler : MonoBehaviour {
	public enum Platform{
		Standalone, 
		Mobile, 
		NotIAP
	}
	public Platform[] platforms;
	public MonoBehaviour[] scripts;
	
	void Awake(){
		foreach(var platform in platforms){
			switch(platform){
			case Platform.Standalone:
				EnableScripts();
				break;
			case Platform.Mobile:
				break;
			case Platform.NotIAP:
				EnableScripts();
				break;
			}
		}
		Destroy(this);
	}
	
	void EnableScripts(){
		foreach(var script in scripts){
			script.enabled = true;
		}
	}
}
