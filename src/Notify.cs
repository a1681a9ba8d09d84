using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using UnityEngine;

/// <summary>
/// The HUD's notifications: a message shown for some seconds, one shown at most once within its
/// seconds, and ones due later, kept by due time and shown when due.
/// </summary>
public class Notify : MonoBehaviour {
	public class DelayedMessage {
		public string text;
		public Color color;
		public float seconds;
	}

	public class TimedMessage {
		/// <summary>
		/// Shared by all TimedMessages and keyed by text, so two messages with the same text limit
		/// each other.
		/// </summary>
		static readonly Dictionary<string, float> sent = new Dictionary<string, float>();
		readonly string text;
		readonly Color color;
		readonly float seconds;

		public TimedMessage(string text, Color color, float seconds) {
			this.text = text;
			this.color = color;
			this.seconds = seconds;
		}

		public void Send() {
			float last;
			// Shown again only after its seconds have passed since the last send; a time earlier
			// than that send also lets it through.
			if (!sent.TryGetValue(text, out last) || Time.time >= last + seconds || Time.time < last) {
				sent[text] = Time.time;
				Notification(text, color, seconds);
			}
		}
	}

	public static SortedList<DateTime, DelayedMessage> message = new SortedList<DateTime, DelayedMessage>();
	public static Vector3i location;
	static Notify instance;

	public UILabel label;
	float hideAt;

	void Awake() {
		instance = this;
	}

	public static void Notification(string text, Color color, float seconds) {
		// A notification sent before any Notify wakes is dropped.
		if (instance != null) {
			instance.label.text = text;
			instance.label.color = color;
			instance.hideAt = Time.time + seconds;
		}
	}

	public static DelayedMessage DelayedNotification(DateTime when, string text, Color color, float seconds) {
		var delayed = new DelayedMessage { text = text, color = color, seconds = seconds };
		// SortedList keys must be unique, so a message due at a time already taken moves one tick
		// later.
		while (message.ContainsKey(when)) {
			when = when.AddTicks(1);
		}
		message.Add(when, delayed);
		return delayed;
	}

	public static void RemoveDelayedNotification(DelayedMessage delayed) {
		// Found by reference; a message that was already shown or removed is not found, and
		// nothing happens.
		int index = message.IndexOfValue(delayed);
		if (index >= 0) {
			message.RemoveAt(index);
		}
	}

	void Update() {
		// Keys are sorted, so only the front needs checking; every message due shows in the same
		// frame, and the last one stays on the label.
		while (message.Count > 0 && message.Keys[0] <= DateTime.Now) {
			DelayedMessage due = message.Values[0];
			message.RemoveAt(0);
			Notification(due.text, due.color, due.seconds);
		}
		if (Time.time >= hideAt) {
			label.text = "";
		}
	}
}
