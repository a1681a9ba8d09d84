using UnityEngine;

/// <summary>
/// Something the player rides: a click mounts it (unless the player rides something already);
/// while mounted the player's move input drives the vehicle's motor and the player sits on it.
/// </summary>
public class Vehicle : MonoBehaviour {
	public bool mounted;
	public CharacterMotor vehicleMotor;
	public Vector3 seat = new Vector3(0, 1, 0);
	protected GameObject player;
	CharacterMotor playerMotor;

	protected virtual void Start() {
		if (vehicleMotor == null) {
			vehicleMotor = GetComponent<CharacterMotor>();
		}
		player = GameObject.FindGameObjectWithTag("Player");
		playerMotor = player.GetComponent<CharacterMotor>();
	}

	void OnClick() {
		if (!PlayerMounted.isMounted) {
			OnMount();
		}
	}

	protected virtual void OnMount() {
		mounted = true;
		PlayerMounted.mounted = gameObject;
		playerMotor.enabled = false;
	}

	protected virtual void UnMount() {
		mounted = false;
		PlayerMounted.mounted = null;
		playerMotor.enabled = true;
		vehicleMotor.SetInputMoveDirection(0, Vector3.zero);
	}

	protected virtual void LateUpdate() {
		vehicleMotor.SetInputMoveDirection(0, playerMotor.GetDirection());
		player.transform.position = transform.TransformPoint(seat);
	}
}
