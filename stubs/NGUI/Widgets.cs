// Stand-in for the NGUI UI library's widgets and buttons: a small working replacement, written
// from the game's calls.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UIButton : MonoBehaviour { }

/// <summary>Clips its contents to clipRange (centre x, y and size z, w); it may keep the last
/// object selected in it.</summary>
public class UIPanel : MonoBehaviour {
	public Vector4 clipRange;
	public bool saveLastSelected;
	public GameObject lastSelected;

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Moves the object's contents; a panel's clip area stays where it was.</summary>
	internal static void Offset(GameObject go, Vector3 offset) {
		go.transform.localPosition += offset;
		var panel = go.GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = new Vector4(panel.clipRange.x - offset.x, panel.clipRange.y - offset.y, panel.clipRange.z, panel.clipRange.w);
	}
}

/// <summary>Checked or not: it starts as startsChecked and a click checks it. In a radio group (the
/// checkboxes under radioButtonRoot) checking one unchecks the others. A click's change is told to
/// its object as OnActivate.</summary>
public class UICheckbox : MonoBehaviour {
	public bool startsChecked;
	public Transform radioButtonRoot;
	bool mChecked;

	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Start() { mChecked = startsChecked; }

	void OnClick() { Set(radioButtonRoot != null || !mChecked); }

	void Set(bool state) {
		if (mChecked == state) return;
		if (state && radioButtonRoot != null)
			foreach (var other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
				if (other != this) other.Set(false);
		mChecked = state;
		gameObject.SendMessage("OnActivate", state, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Lays its children out in a column, in the order of their names.</summary>
public class UITable : MonoBehaviour {
	public float cellHeight = 1;

	public void Reposition() {
		transform.children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

public class IgnoreTimeScale : MonoBehaviour { }

public class UIInput : MonoBehaviour {
	public UILabel label;

	protected virtual void OnEnable() { }
}

/// <summary>A click sends the function to the target, with the clicked object.</summary>
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		(target ?? gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Opens (forward) or closes (reverse) the window it points at, or toggles it.</summary>
public class UIButtonTween : MonoBehaviour {
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;

	public void OnClick() {
		if (tweenTarget != null)
			tweenTarget.SetActive(playDirection == Direction.Forward || playDirection == Direction.Toggle && !tweenTarget.activeSelf);
	}
}

/// <summary>Turns its transform from one rotation to the other, over and over, while enabled.</summary>
public class TweenRotation : MonoBehaviour {
	public Vector3 from, to = new Vector3(0, 360, 0);
	public float duration = 1;
	float elapsed;

	void Update() {
		elapsed += Time.unscaledDeltaTime;
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, elapsed / duration % 1));
	}
}

public static class NGUITools {
	public static bool mute;
	static AudioSource source;

	/// <summary>Plays the clip on the UI's audio source, unless muted.</summary>
	public static AudioSource PlaySound(AudioClip clip) {
		if (mute || clip == null) return null;
		if (source == null) source = new GameObject("NGUI sound").AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		return source;
	}

	public static T FindInParents<T>(GameObject go) where T : Component {
		return go == null ? null : go.GetComponentInParent<T>();
	}

	public static bool GetActive(GameObject go) {
		return go != null && go.activeInHierarchy;
	}
}

public class UIFilledSprite : UISprite {
	public float fillAmount = 1;
}

public class UISlicedSprite : UISprite { }
