// Stand-in for the Unity engine's services (Debug, Application, PlayerPrefs, TextAsset, Material,
// colliders and the script attributes): plain state that the host or a test sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	public static class Debug {
		/// <summary>
		/// context is ignored here; Unity uses it to select the object from the console.
		/// </summary>
		public static void Log(object message, Object context = null) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception, Object context = null) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Application {
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game");
	}

	/// <summary>Kept in PlayerPrefs.json under the persistent data path; written by Save and on quit.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load() {
			prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
		}

		public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs)); }

		static string Get(string key, string kind) {
			return prefs.TryGetValue(key, out var value) && value.StartsWith(kind) ? value.Substring(1) : null;
		}

		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = "i" + value; }
		public static void SetFloat(string key, float value) { prefs[key] = "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { prefs[key] = "s" + value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}

	public class TextAsset : Object {
		readonly byte[] data;

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		public TextAsset(byte[] bytes) { data = bytes; }

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color GetColor(string name) { return colors.TryGetValue(name, out var c) ? c : Color.white; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var f) ? f : 0; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public sealed class AddComponentMenu : Attribute {
		/// <summary>
		/// The menu name is dropped; Unity lists the component under it in the Add Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		/// <summary>
		/// Only the one-type constructor exists here; Unity's also takes two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public abstract class PropertyAttribute : Attribute { }
}
