using System;

/// <summary>
/// An attribute with a current value kept within 0 and its maximum; an invincible one does not go
/// down. Every setting of the value is told with its change.
/// </summary>
public class CharacterAttributeScaled : CharacterAttribute {
	float _value;
	public bool invincible;

	public event Action<float> OnValueChanged;

	public float value {
		get { return _value; }
		set {
			if (invincible && value < _value) {
				return;
			}
			float old = _value;
			_value = Math.Max(0, Math.Min(value, maxValue));
			if (OnValueChanged != null) {
				OnValueChanged(_value - old);
			}
		}
	}

	public void Recover() {
		value = maxValue;
	}
}
