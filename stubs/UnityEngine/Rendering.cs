// Stand-in for the Unity engine's rendering, audio, screen and profiling state: plain state that draws
// nothing, set by the host or a test.
using System;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object { }

	public class Texture : Object {
		public int width, height;
	}

	public class AudioClip : Object { }

	/// <summary>Knows what it plays.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	/// <summary>Projects as an orthographic camera, as the UI's cameras do.</summary>
	public class Camera : Behaviour {
		public static Camera current;
		public float orthographicSize = 1;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = transform.InverseTransformPoint(position);
			return new Vector3((p.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (p.y / orthographicSize + 1) / 2 * Screen.height, p.z);
		}

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main {
			get { return Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static float dpi = 96;
	}
}

namespace UnityEngine.Profiling {
	public static class Profiler {
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}
}
