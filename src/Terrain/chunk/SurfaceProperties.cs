namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// What the ground at a place is like; the defaults are plain ground.
	/// </summary>
	public class SurfaceProperties {
	}
}
