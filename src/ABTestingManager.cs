using UnityEngine;

/// <summary>
/// The A/B testing service's status, which its manager sets from the service's init result.
/// </summary>
public abstract class ABTestingManager : MonoBehaviour {
	public enum TestingStatus {
		Pending,
		Enabled,
		Failed,
		Disabled
	}

	protected static TestingStatus _status;

	public static TestingStatus status {
		get { return _status; }
	}

	/// <summary>
	/// Runs once the service's init has answered.
	/// </summary>
	protected void ActivateInit() {
		Activate();
	}

	protected virtual void Activate() {
	}
}
