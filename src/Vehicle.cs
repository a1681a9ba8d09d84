using UnityEngine;

/// <summary>
/// Something the player rides: a click mounts it (unless the player rides something already);
/// while mounted the player sits on it and, while it can be driven, the player's move input drives
/// the vehicle's motor.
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

	/// <summary>
	/// Whether the rider's input drives the vehicle now.
	/// </summary>
	protected virtual bool drivable {
		get { return true; }
	}

	protected virtual void LateUpdate() {
		if (!mounted) {
			return;
		}
		vehicleMotor.SetInputMoveDirection(0, drivable ? playerMotor.GetDirection() : Vector3.zero);
		player.transform.position = transform.TransformPoint(seat);
	}
}
