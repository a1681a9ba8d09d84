using UnityEngine.Purchasing;

/// <summary>
/// Whether the player bought premium.
/// </summary>
public static class IfPremium {
	public const string Sku = "premium";

	public static bool Enabled() {
		return Receipts.Has(Sku);
	}
}
