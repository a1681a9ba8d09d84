// Stand-in for the Unity engine's rendering, screen and profiling state: plain state that draws
// nothing, set by the host or a test.
using System;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object { }

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Camera : Behaviour {
		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main {
			get { return Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}
}

namespace UnityEngine.Profiling {
	public static class Profiler {
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}
}
