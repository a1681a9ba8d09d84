using UnityEngine;

/// <summary>
/// The elevator's buttons, shown while one is ridden; they move the ridden elevator.
/// </summary>
public class ElevatorButtons : MonoBehaviour {
	public Elevator activatedElevator;

	void OnForward() {
		activatedElevator.MoveForward();
	}

	void OnBackward() {
		activatedElevator.MoveBackward();
	}

	void OnStop() {
		activatedElevator.Stop();
	}
}
