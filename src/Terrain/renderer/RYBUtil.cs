namespace Blocksters.Terrain.renderer {
	/// <summary>
	/// Reads what a block's or an item's data holds. A colour holds 0 to 3 parts each of red,
	/// yellow and blue, two bits each from the lowest.
	/// </summary>
	public static class RYBUtil {
		/// <summary>
		/// The face a block looks to: the low three bits of its data.
		/// </summary>
		public static int getFace(byte data) {
			return data & 7;
		}

		public static byte getR(byte data) {
			return (byte)(data & 3);
		}

		public static byte getY(byte data) {
			return (byte)((data >> 2) & 3);
		}

		public static byte getB(byte data) {
			return (byte)((data >> 4) & 3);
		}

		public static byte getRYB(byte r, byte y, byte b) {
			return (byte)(r | y << 2 | b << 4);
		}
	}
}
