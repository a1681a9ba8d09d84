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

public class UIPanel : MonoBehaviour { }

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
	public static T FindInParents<T>(GameObject go) where T : Component {
		return go == null ? null : go.GetComponentInParent<T>();
	}

	public static bool GetActive(GameObject go) {
		return go != null && go.activeInHierarchy;
	}
}
