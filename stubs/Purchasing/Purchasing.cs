// Stand-in for the Unity purchasing API (billing): the types the game's purchasing module builds on.
// Nothing is ever bought through it.
namespace UnityEngine.Purchasing {
	public interface IStoreExtension { }

	public interface IExtensionProvider {
		T GetExtension<T>() where T : IStoreExtension;
	}

	/// <summary>The products the player owns: none, since nothing is bought here; only a test's own
	/// call grants one.</summary>
	public static class Receipts {
		static readonly System.Collections.Generic.HashSet<string> owned = new System.Collections.Generic.HashSet<string>();

		public static bool Has(string sku) { return owned.Contains(sku); }
		public static void Grant(string sku) { owned.Add(sku); }
		public static void Revoke(string sku) { owned.Remove(sku); }
	}
}

namespace UnityEngine.Purchasing.Extension {
	public interface IStoreConfiguration { }

	public abstract class AbstractPurchasingModule {
		public abstract void Configure();
	}
}
