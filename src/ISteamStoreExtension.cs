using UnityEngine.Purchasing;

/// <summary>
/// The Steam store's extension.
/// </summary>
public interface ISteamStoreExtension : IStoreExtension {
}
