using System;
using UnityEngine;

namespace Blocksters.MathLib {
	/// <summary>
	/// A block position. Public fields, so that saved data holding it serializes.
	/// </summary>
	[Serializable]
	public struct Vector3i {
		public int X, Y, Z;

		public Vector3i(int x, int y, int z) {
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>
		/// The block that holds the point.
		/// </summary>
		public static Vector3i Floor(Vector3 v) {
			return new Vector3i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
		}

		public static Vector3i operator +(Vector3i a, Vector3i b) {
			return new Vector3i(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static bool operator ==(Vector3i a, Vector3i b) {
			return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
		}

		public static bool operator !=(Vector3i a, Vector3i b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			return obj is Vector3i && this == (Vector3i)obj;
		}

		public override int GetHashCode() {
			return (X * 73856093) ^ (Y * 19349663) ^ (Z * 83492791);
		}

		public override string ToString() {
			return X + " " + Y + " " + Z;
		}
	}
}
