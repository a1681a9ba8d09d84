using Blocksters.MathLib;

/// <summary>
/// The block the player used.
/// </summary>
public class BlockHit {
	public Vector3i location;
}
