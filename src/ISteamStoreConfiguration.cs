using UnityEngine.Purchasing.Extension;

/// <summary>
/// The Steam store's configuration.
/// </summary>
public interface ISteamStoreConfiguration : IStoreConfiguration {
}
