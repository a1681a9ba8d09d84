/// <summary>
/// The folders of the game's resources.
/// </summary>
public class AutoLoadResource {
	public enum ResourceType {
		Pets
	}
}
