using UnityEngine;

/// <summary>
/// The boat's motor; inputDir is where it is driven, in the boat's own axes.
/// </summary>
public class BoatMotor : CharacterMotor {
	public Boat boat;

	public Vector3 inputDir {
		get { return transform.InverseTransformDirection(GetDirection()); }
	}
}
