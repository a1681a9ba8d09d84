// Stand-in for the MOGA controller plug-in's manager, a device: whether a controller is connected
// and where its axes stand are what the host or a test sets.
using System.Collections.Generic;
using UnityEngine;

public class MogaManager : MonoBehaviour {
	public bool connected;
	public readonly Dictionary<int, float> axes = new Dictionary<int, float>();

	public float GetAxis(int axis) {
		return axes.TryGetValue(axis, out var value) ? value : 0;
	}
}
