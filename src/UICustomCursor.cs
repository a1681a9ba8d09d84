/*
 * Drives one persistent software cursor that follows the mouse, or, while hidden, follows a
 * selected UI object for key or controller navigation. The first instance to wake becomes
 * `current`, and any later instance destroys itself. OnGUI runs each GUI event: it measures mouse
 * movement, shows the cursor again when the mouse moves (once `allowDelta` is on), copies the
 * mouse position while visible and draws the texture. SetPosition stores the hidden cursor's
 * target in the static `selection` and starts SetPositionCoroutine, which keeps the cursor over
 * that target. The coroutine stops when the cursor shows again, is locked or the target is gone.
 * DelayDeltaCheck blocks mouse-move reactivation for one second after startup, a level load or a
 * lock change.
 */
using System;
using System.Collections;
using UnityEngine;

public class UICustomCursor : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; Release, Center and SetPosition use it without a null check, so they
	/// need Awake to have run.
	/// </summary>
	public static UICustomCursor current = null;

	/// <summary>
	/// Multiplies the drawn width and height, along with Camera.current.aspect.
	/// </summary>
	public float cursorSize = 1f;

	[SerializeField]
	private Texture _image;

	/// <summary>
	/// Pixel size of `_image`, kept in step by the Image setter; zero with no texture.
	/// </summary>
	private Vector2 _size = Vector2.zero;

	public Vector2 hotSpot = Vector2.zero;

	/// <summary>
	/// Screen pixels with the origin at bottom-left, as Input.mousePosition; Release parks it at
	/// float.MinValue so it is off-screen.
	/// </summary>
	public Vector2 _position;

	private Vector2 _delta = Vector2.zero;

	[SerializeField]
	private bool _visible = true;

	[SerializeField]
	private bool _locked;

	/// <summary>
	/// Set once the first instance finishes Awake; any instance that wakes afterwards destroys
	/// itself.
	/// </summary>
	public static bool hasInit;

	public static GameObject selection;

	/// <summary>
	/// OnGUI only treats mouse movement as a reason to show the cursor while this is true.
	/// </summary>
	public static bool allowDelta;

	public static event Action<GameObject> OnSelectionLost;

	public Texture Image
	{
		get
		{
			return _image;
		}
		set
		{
			_image = value;
			_size = _image != null ? new Vector2(_image.width, _image.height) : Vector2.zero;
			if (_image != null)
			{
				// With a texture, the OS cursor is hidden so only the drawn one shows.
				Cursor.visible = false;
			}
		}
	}

	public Vector2 Size
	{
		get
		{
			return _size;
		}
	}

	public Vector2 Position
	{
		get
		{
			return _position;
		}
		set
		{
			// The hot spot is added on every write, so with hotSpot (0,-32), assigning (100,200)
			// stores (100,168); the getter returns the offset value.
			_position = value + hotSpot;
		}
	}

	public Vector3 Position3D
	{
		get
		{
			return new Vector3(_position.x, _position.y, 0f);
		}
	}

	public Vector2 LastPosition { get; private set; }

	public Vector2 Delta
	{
		get
		{
			return _delta;
		}
	}

	public bool Visible
	{
		get
		{
			return _visible;
		}
		set
		{
			if (_visible != value)
			{
				_visible = value;
				// With a texture, visibility only gates drawing in OnGUI; without one, the
				// hardware cursor itself is toggled.
				if (_image == null && Cursor.visible != _visible)
				{
					Cursor.visible = _visible;
				}
			}
		}
	}

	public bool Locked
	{
		get
		{
			return _locked;
		}
		set
		{
			_locked = value;
			Cursor.lockState = _locked ? CursorLockMode.Locked : CursorLockMode.None;
			if (!_locked)
			{
				// Unlocking parks the cursor off-screen and shows it only when no controller is
				// present; locking centres it.
				Position = new Vector2(float.MinValue, float.MinValue);
				if (!ControllerCheck.hasController)
				{
					Visible = true;
				}
			}
			else
			{
				Position = CenterScreenPosition();
			}
			Visible = _visible;
			// Restarts the one-second delay so the jump from the lock change is not taken as mouse
			// movement.
			StartCoroutine(DelayDeltaCheck());
		}
	}

	public static Vector2 GetScreenPosition()
	{
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	public static Vector2 CenterScreenPosition()
	{
		// Integer halving: a 1920x1081 screen gives (960,540).
		return new Vector2(Screen.width >> 1, Screen.height >> 1);
	}

	private void Awake()
	{
		if (hasInit)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		Input.simulateMouseWithTouches = false;
		// Feeds the serialized values back through the setters so their effects on the OS cursor
		// apply at startup.
		Image = _image;
		Locked = _locked;
		Visible = _visible;
		if (current == null)
		{
			current = this;
		}
		Release();
		hasInit = true;
		StartCoroutine(DelayDeltaCheck());
	}

	private void OnLevelWasLoaded(int level)
	{
		StartCoroutine(DelayDeltaCheck());
	}

	private int deltaChecks;

	private IEnumerator DelayDeltaCheck()
	{
		allowDelta = false;
		// Each call bumps the counter, and only the latest call re-enables movement: calls at t=0
		// and t=0.5 leave it off until t=1.5.
		int check = ++deltaChecks;
		yield return new WaitForSeconds(1f);
		allowDelta = check == deltaChecks;
	}

	public static void SetPosition(GameObject obj)
	{
		// Acts only while the cursor is hidden; a null object is ignored.
		if (!current.Visible && obj != null)
		{
			if (UICamera.currentSelected != null && UICamera.currentSelected.saveLastSelected)
			{
				UICamera.currentSelected.lastSelected = obj;
			}
			// The follower coroutine starts only when nothing is tracked yet, so one runs at a
			// time; later calls just swap the target.
			if (selection == null)
			{
				current.StartCoroutine(current.SetPositionCoroutine());
			}
			selection = obj;
			Vector3 screenPosition = ToScreenSpace(selection);
			UIDraggablePanel draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(selection);
			// If the object lies outside its scroll panel's clip area and the panel is at rest,
			// the panel is scrolled toward it.
			if (draggablePanel != null && draggablePanel.panel != null && !draggablePanel.isMoving && !IsPointOver(draggablePanel.panel, screenPosition))
			{
				CenterPanelOver(selection, draggablePanel);
			}
			current.Position = screenPosition;
		}
	}

	/// <summary>
	/// Finds the panel's visible centre in world space, pulled back against its momentum, and
	/// zeroes that momentum. It then picks the child of the lost key's object nearest that centre.
	/// Finally it presses an arrow key on the key along the panel's scroll axis, testing horizontal
	/// first.
	/// </summary>
	private static void LostSelection(UIAutoButtonKey selection)
	{
		GameObject gameObject = selection.gameObject;
		UIDraggablePanel draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (draggablePanel == null)
		{
			return;
		}
		if (draggablePanel.panel == null)
		{
			return;
		}
		Vector4 clipRange = draggablePanel.panel.clipRange;
		Transform cachedTransform = draggablePanel.panel.cachedTransform;
		Vector3 localPosition = cachedTransform.localPosition;
		localPosition.x += clipRange.x;
		localPosition.y += clipRange.y;
		localPosition = cachedTransform.parent.TransformPoint(localPosition);
		// Momentum (10,0,0) with momentumAmount 35 moves the centre back by (35,0,0).
		Vector3 center = localPosition - draggablePanel.currentMomentum * (draggablePanel.momentumAmount * 0.1f);
		draggablePanel.currentMomentum = Vector3.zero;
		float nearestDistance = float.MaxValue;
		Transform transform = gameObject.transform;
		// Starts from the object itself, so with no children the offset measures the object's own
		// position.
		Transform nearest = transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			float distance = Vector3.SqrMagnitude(child.position - center);
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = child;
			}
		}
		if (nearest != null)
		{
			Vector3 nearestLocal = cachedTransform.InverseTransformPoint(nearest.position);
			Vector3 centerLocal = cachedTransform.InverseTransformPoint(localPosition);
			Vector3 offset = nearestLocal - centerLocal;
			if (draggablePanel.scale.x != 0f)
			{
				// A positive x offset presses LeftArrow and anything else RightArrow; the y branch
				// likewise picks DownArrow or UpArrow.
				if (offset.x > 0f)
				{
					selection.ActivateKey(KeyCode.LeftArrow);
				}
				else
				{
					selection.ActivateKey(KeyCode.RightArrow);
				}
			}
			else if (draggablePanel.scale.y != 0f)
			{
				if (offset.y > 0f)
				{
					selection.ActivateKey(KeyCode.DownArrow);
				}
				else
				{
					selection.ActivateKey(KeyCode.UpArrow);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same centre search over the children of `obj`, then springs the panel at strength 8
	/// so the nearest child moves toward the clip centre. Axes with zero drag scale are not moved.
	/// </summary>
	public static void CenterPanelOver(GameObject obj, UIDraggablePanel drag)
	{
		Vector4 clipRange = drag.panel.clipRange;
		Transform cachedTransform = drag.panel.cachedTransform;
		Vector3 localPosition = cachedTransform.localPosition;
		localPosition.x += clipRange.x;
		localPosition.y += clipRange.y;
		localPosition = cachedTransform.parent.TransformPoint(localPosition);
		Vector3 center = localPosition - drag.currentMomentum * (drag.momentumAmount * 0.1f);
		drag.currentMomentum = Vector3.zero;
		float nearestDistance = float.MaxValue;
		Transform transform = obj.transform;
		Transform nearest = transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			float distance = Vector3.SqrMagnitude(child.position - center);
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = child;
			}
		}
		if (nearest != null)
		{
			Vector3 nearestLocal = cachedTransform.InverseTransformPoint(nearest.position);
			Vector3 centerLocal = cachedTransform.InverseTransformPoint(localPosition);
			Vector3 offset = nearestLocal - centerLocal;
			if (drag.scale.x == 0f)
			{
				offset.x = 0f;
			}
			if (drag.scale.y == 0f)
			{
				offset.y = 0f;
			}
			if (drag.scale.z == 0f)
			{
				offset.z = 0f;
			}
			SpringPanel.Begin(drag.gameObject, cachedTransform.localPosition - offset, 8f);
		}
	}

	private IEnumerator SetPositionCoroutine()
	{
		UIAutoButtonKey lastSelected = null;
		while (!_visible)
		{
			if (lastSelected != selection)
			{
				lastSelected = selection.GetComponent<UIAutoButtonKey>();
			}
			yield return new WaitForEndOfFrame();
			// The second check lets the loop go on if LostSelection led to a new selection being
			// set.
			if (selection == null)
			{
				if (lastSelected != null)
				{
					LostSelection(lastSelected);
				}
				if (selection == null)
				{
					break;
				}
			}
			if (_locked)
			{
				break;
			}
			Position = ToScreenSpace(selection);
		}
		// Clearing the selection lets the next SetPosition start a fresh coroutine.
		selection = null;
	}

	private void OnGUI()
	{
		// Any touch forces the cursor visible.
		if (Input.touchCount > 0)
		{
			current.Visible = true;
		}
		Vector2 screenPosition = GetScreenPosition();
		_delta = screenPosition - LastPosition;
		LastPosition = screenPosition;
		// Movement shows the cursor only after the delay has passed and while unlocked.
		if (allowDelta && ((_delta.x != 0f || _delta.y != 0f) && !Locked))
		{
			Visible = true;
		}
		if (Visible)
		{
			Position = screenPosition;
		}
		if (_image != null && _visible && Camera.current != null)
		{
			// GUI y runs top-down, so y is flipped; a 32-pixel texture at aspect 1.78 and
			// cursorSize 1 draws about 57 pixels wide.
			GUI.DrawTexture(new Rect(_position.x, Screen.height - _position.y, _size.x * Camera.current.aspect * cursorSize, _size.y * Camera.current.aspect * cursorSize), _image);
		}
	}

	public static void Release()
	{
		current.Position = new Vector2(float.MinValue, float.MinValue);
	}

	public static void Center()
	{
		current.Position = CenterScreenPosition();
	}

	public static void Stop()
	{
		selection = null;
	}

	public static Vector3 ToScreenSpace(GameObject obj)
	{
		// With no camera among the parents, the result is the zero vector.
		Camera parentCamera = obj.GetComponentInParent<Camera>();
		if (parentCamera == null)
		{
			return Vector3.zero;
		}
		// Aims at the centre of the object's BoxCollider, so the object needs one.
		Vector3 position = obj.transform.position + obj.transform.localToWorldMatrix.MultiplyVector(obj.GetComponent<BoxCollider>().center);
		return parentCamera.WorldToScreenPoint(position);
	}

	public static bool IsOver(UIPanel panel)
	{
		if (current == null)
		{
			return false;
		}
		return IsPointOver(panel, current.Position);
	}

	/// <summary>
	/// Builds the clip rectangle in world space and projects its corners with
	/// UICamera.currentCamera, then runs an inclusive test in screen pixels. A clip size of zero or
	/// less falls back to half the screen. Clip (0,0,400,300) gives half extents (200,150), which
	/// are then scaled by lossyScale.
	/// </summary>
	public static bool IsPointOver(UIPanel panel, Vector3 position)
	{
		if (panel == null)
		{
			Debug.LogWarning("null panel");
			return false;
		}
		Vector4 clipRange = panel.clipRange;
		Vector3 center = panel.transform.position + panel.transform.localToWorldMatrix.MultiplyVector(new Vector3(clipRange.x, clipRange.y, 0f));
		float width = clipRange.z;
		if (width <= 0f)
		{
			width = Screen.width * 0.5f;
		}
		float height = clipRange.w;
		if (height <= 0f)
		{
			height = Screen.height * 0.5f;
		}
		Vector3 extents = new Vector3(width, height, 0f) * 0.5f;
		extents.Scale(panel.transform.lossyScale);
		Vector3 min = UICamera.currentCamera.WorldToScreenPoint(center - extents);
		Vector3 max = UICamera.currentCamera.WorldToScreenPoint(center + extents);
		return position.x >= min.x && position.y >= min.y && position.x <= max.x && position.y <= max.y;
	}
}
