// Stand-in for the Unity engine's player loop: the stand-in's own driver of the scene, its
// lifecycle messages and coroutines (reset for a test, step a frame, run for seconds, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal object wait;
		internal double until;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public static class Time {
		internal static double now, unscaled;
		public static float time { get { return (float)now; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Action>> later = new List<KeyValuePair<double, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static double fixedTime;

		/// <summary>Empties the scene, sets time to 0 and keeps data (PlayerPrefs too) in the folder.</summary>
		public static void Reset(string dataPath) {
			foreach (var c in objects.SelectMany(g => g.components.Prepend<Object>(g))) c.destroyed = true;
			objects.Clear();
			routines.Clear();
			later.Clear();
			Time.now = Time.unscaled = fixedTime = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
		}

		/// <summary>Plays one frame of the given length.</summary>
		public static void Step(float seconds = 1f / 60) {
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			// A long step is not capped here; Unity limits deltaTime, and so the FixedUpdate
			// count, to Time.maximumDeltaTime.
			Time.deltaTime = seconds * Time.timeScale;
			Time.unscaled += seconds;
			Time.now += Time.deltaTime;
			foreach (var mb in Live().Where(mb => !mb.started)) {
				mb.started = true;
				mb.Call("Start");
			}
			// Inside FixedUpdate, Time.time and deltaTime here stay the frame's values; Unity
			// gives fixedTime and fixedDeltaTime there.
			for (; fixedTime + Time.fixedDeltaTime <= Time.now; fixedTime += Time.fixedDeltaTime) Each("FixedUpdate");
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			foreach (var due in later.Where(d => d.Key <= Time.now).ToList()) {
				later.Remove(due);
				due.Value();
			}
			Each("OnGUI");
			Resume(true);
		}

		/// <summary>Plays frames until the given seconds of real time have passed.</summary>
		public static void Run(float seconds, float frame = 1f / 60) {
			for (double end = Time.unscaled + seconds - frame / 2; Time.unscaled < end;) Step(frame);
		}

		public static void Quit() {
			foreach (var mb in Live()) mb.Call("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static List<MonoBehaviour> Live() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled).ToList();
		}

		static void Each(string method) {
			foreach (var mb in Live())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call(method);
		}

		internal static void Later(float seconds, Action action) {
			later.Add(new KeyValuePair<double, Action>(Time.now + seconds, action));
		}

		internal static MethodInfo Find(Type type, string name) {
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out var found)) {
				for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Runs after an object's activity may have changed; was tells whether it was active.</summary>
		internal static void Switch(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (was == now) return;
			foreach (var g in Reached(go)) {
				foreach (var c in g.components.ToList()) {
					if (now) Wake(c);
					else if (c is Behaviour b && b.enabled && b.awoken) b.Call("OnDisable");
					if (!now) StopCoroutines(c);
				}
			}
		}

		static IEnumerable<GameObject> Reached(GameObject go) {
			yield return go;
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					foreach (var g in Reached(child.gameObject)) yield return g;
		}

		internal static void Wake(Component c) {
			if (!(c is Behaviour b)) return;
			if (!b.awoken) {
				b.awoken = true;
				b.Call("Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) b.Call("OnEnable");
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				Debug.LogException(e);
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
			else if (c.wait is IEnumerator nested) c.wait = Start(c.owner, nested, null);
		}

		static bool Ready(Coroutine c, bool endOfFrame) {
			if (c.wait is WaitForEndOfFrame) return endOfFrame;
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is AsyncOperation operation) return operation.isDone;
			if (endOfFrame) return false;
			return c.wait is WaitForSeconds ? Time.now >= c.until : Time.frameCount > c.frame;
		}

		static void Resume(bool endOfFrame) {
			foreach (var c in routines.ToList())
				if (!c.done && Ready(c, endOfFrame)) Advance(c);
			routines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(Component owner, Func<Coroutine, bool> which = null) {
			foreach (var c in routines)
				if (c.owner == (object)owner && (which == null || which(c))) c.done = true;
		}
	}
}
