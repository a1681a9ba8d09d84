/*
 * Keeps a base and an effective maximum for a game object, and persists the base through CharPrefs
 * under a key built from the object's name.
 */
using UnityEngine;

public class CharacterAttribute : MonoBehaviour {
	[SerializeField]
	protected float _baseMaxValue;
	protected float _maxValue;

	public float baseMaxValue {
		get { return _baseMaxValue ; }
		set { 
			// Shifts maxValue by the same delta, so a base change from 10 to 15 turns a maxValue
			// of 12 into 17.
			var diff = value - _baseMaxValue;
			_baseMaxValue = value;
			maxValue += diff;
		}
	}

	public event System.Action OnMaxValueChanged;

	public float maxValue {
		get { return _maxValue ; }
		set { 
			_maxValue = value;
			if(OnMaxValueChanged != null){
				OnMaxValueChanged();
			}
		}
	}

	public virtual void Refresh(){
		// Writes the field directly, so no OnMaxValueChanged is raised here.
		_maxValue = baseMaxValue;
	}

	public virtual void Load(){
		baseMaxValue = CharPrefs.Current().GetFloat("Max " + gameObject.name, baseMaxValue);
		Refresh();
	}

	public virtual void Save(){
		CharPrefs.Current().SetFloat("Max "  + gameObject.name, baseMaxValue);
	}
}
