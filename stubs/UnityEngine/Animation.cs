// Stand-in for the Unity engine's legacy Animation component: it knows what it plays, a clip per
// layer, and plays nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationClip : Object { }

	public class AnimationState {
		public string name;
		public int layer;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<int, string> playing = new Dictionary<int, string>();

		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out var state)) states[name] = state = new AnimationState { name = name, wrapMode = wrapMode };
				return state;
			}
		}

		public bool isPlaying { get { return playing.Count > 0; } }
		public bool IsPlaying(string name) { return playing.ContainsValue(name); }

		/// <summary>Plays the clip, stopping the one playing on its layer.</summary>
		public bool Play(string name) { playing[this[name].layer] = name; return true; }
		public bool Play() { return clip != null && Play(clip.name); }
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		public void Stop() { playing.Clear(); }
	}
}
