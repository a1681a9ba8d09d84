/// <summary>
/// What crafting a grid gives.
/// </summary>
public interface IRecipe {
	InvGameItem result { get; }
}
