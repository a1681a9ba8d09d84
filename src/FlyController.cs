using UnityEngine;

public class FlyController : MonoBehaviour {
	public bool flying;

	public void StopFlying() {
		flying = false;
	}
}
