namespace Blocksters.Terrain.renderer {
	/// <summary>
	/// Reads what a block's data holds.
	/// </summary>
	public static class RYBUtil {
		/// <summary>
		/// The face a block looks to: the low three bits of its data.
		/// </summary>
		public static int getFace(byte data) {
			return data & 7;
		}
	}
}
