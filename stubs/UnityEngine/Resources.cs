// Stand-in for the Unity engine's Resources folder: the assets that the host registers under a
// path, loaded at once.
using System.Collections.Generic;

namespace UnityEngine {
	public class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The stand-in's own: the host or a test puts an asset under its path.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static ResourceRequest LoadAsync(string path) {
			assets.TryGetValue(path, out var asset);
			return new ResourceRequest { asset = asset, isDone = true };
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class CharacterController : Collider { }
}
