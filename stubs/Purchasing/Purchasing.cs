// Stand-in for the Unity purchasing API (billing): the types the game's purchasing module builds on.
// Nothing is ever bought through it.
namespace UnityEngine.Purchasing {
	public interface IStoreExtension { }

	public interface IExtensionProvider {
		T GetExtension<T>() where T : IStoreExtension;
	}
}

namespace UnityEngine.Purchasing.Extension {
	public interface IStoreConfiguration { }

	public abstract class AbstractPurchasingModule {
		public abstract void Configure();
	}
}
