using UnityEngine;

/// <summary>
/// Changes how an attribute regenerates; Activate runs when it starts.
/// </summary>
public class ModifyAttributeRegenBasis : MonoBehaviour {
	public CharacterAttribute attribute;

	void Start() {
		Activate();
	}

	public virtual void Activate() {
	}
}
