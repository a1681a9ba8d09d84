using UnityEngine;

/// <summary>
/// The values that a field may be picked from.
/// </summary>
public class PopupAttribute : PropertyAttribute {
	public object[] values;

	public PopupAttribute(params object[] values) {
		this.values = values;
	}
}
