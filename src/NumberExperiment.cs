using UnityEngine;

/// <summary>
/// A number under A/B test: its variant's value for the element, else the default.
/// </summary>
public class NumberExperiment : MonoBehaviour {
	public ABTestingVariant Variant;
	public string element;
	public float defaultValue;

	public float Value {
		get { return Variant == null ? defaultValue : Variant.GetDataFloat(element, defaultValue); }
	}

	public void Activate() {
		if (Variant != null) {
			Variant.Activate();
		}
	}

	public void Deactivate() {
		if (Variant != null) {
			Variant.Deactivate();
		}
	}
}
