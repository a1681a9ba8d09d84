// Stand-in for the Splitforce A/B testing service. There is no service here, so on Start it answers
// the listener's SplitforceInitialised(isFailed, additionalData) that init failed.
using System.Collections;
using System.Reflection;
using UnityEngine;

public class SplitforcePlugin : MonoBehaviour {
	public GameObject listener;

	void Start() {
		foreach (var mb in listener.GetComponents<MonoBehaviour>()) {
			var init = mb.GetType().GetMethod("SplitforceInitialised", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (init != null) init.Invoke(mb, new object[] { true, new Hashtable { { "error", "no service" } } });
		}
	}
}
