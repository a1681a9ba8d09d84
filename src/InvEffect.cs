/// <summary>
/// What a hit does.
/// </summary>
public class InvEffect {
	public enum Identifier {
		NormalDamage,
		HungerMagic
	}
}
