using UnityEngine;

/// <summary>
/// Its maximum is a rate: each second, that much is added to its attribute.
/// </summary>
public class CharacterAttributeRegen : CharacterAttribute {
	public CharacterAttributeScaled attribute;
	float elapsed;

	void Update() {
		for (elapsed += Time.deltaTime; elapsed >= 1; elapsed--) {
			attribute.value += maxValue;
		}
	}
}
