// Stand-in for the Unity engine's input, cursor and immediate-mode GUI: state that the host or a
// test sets, and a GUI that draws nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { None, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, LeftControl }

	public enum CursorLockMode { None, Locked }

	public static class Input {
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool simulateMouseWithTouches = true;
		public static bool multiTouchEnabled = true;
		public static int touchCount;

		/// <summary>The keys held down.</summary>
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
