using System.Collections.Generic;
using Blocksters.MathLib;
using UnityEngine;

/// <summary>
/// The game's shared parts: the stations' output slots, and the pending finish notification of
/// each station location.
/// </summary>
public class MasterDatabase : MonoBehaviour {
	public static MasterDatabase instance;
	/// <summary>
	/// Static, so pending notifications outlive the instance; at most one per location, matched by
	/// value.
	/// </summary>
	public static Dictionary<Vector3i, Notify.DelayedMessage> furnaceLocation = new Dictionary<Vector3i, Notify.DelayedMessage>(new Vector3iEqualityComparer());
	public static Dictionary<Vector3i, Notify.DelayedMessage> cauldronLocation = new Dictionary<Vector3i, Notify.DelayedMessage>(new Vector3iEqualityComparer());

	public CraftingOutputSlotSpeedUp furnaceOutput;
	public CraftingOutputSlotSpeedUp cauldronOutput;

	void Awake() {
		// Whichever MasterDatabase wakes last is the one instance refers to.
		instance = this;
	}

	static void Add(Dictionary<Vector3i, Notify.DelayedMessage> locations, Vector3i location, Notify.DelayedMessage delayed) {
		// Cancels the notification already pending at this location, so one station never gets two
		// finish messages.
		Remove(locations, location);
		locations[location] = delayed;
	}

	static void Remove(Dictionary<Vector3i, Notify.DelayedMessage> locations, Vector3i location) {
		Notify.DelayedMessage old;
		if (locations.TryGetValue(location, out old)) {
			Notify.RemoveDelayedNotification(old);
			locations.Remove(location);
		}
	}

	public void AddFurnace(Vector3i location, Notify.DelayedMessage delayed) {
		Add(furnaceLocation, location, delayed);
	}

	public void RemoveFurnace(Vector3i location) {
		Remove(furnaceLocation, location);
	}

	public void AddCauldron(Vector3i location, Notify.DelayedMessage delayed) {
		Add(cauldronLocation, location, delayed);
	}

	public void RemoveCauldron(Vector3i location) {
		Remove(cauldronLocation, location);
	}
}
