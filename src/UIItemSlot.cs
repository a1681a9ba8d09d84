using UnityEngine;

/// <summary>
/// A slot showing an item, from which items are dragged: the item in hand, the slot it came from
/// and the touch that drags it are shared by all slots.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour {
	public static InvGameItem mDraggedItem;
	public static UIItemSlot dragOrigin;
	public static UICamera.MouseOrTouch dragTouch;

	/// <summary>
	/// Shows the slot's item; the cursor label shows the item in hand.
	/// </summary>
	public UILabel label;
	public UILabel cursor;

	public abstract InvGameItem observedItem { get; }

	public virtual void UpdateItem() {
		label.text = observedItem == null ? "" : observedItem.ToString();
	}

	protected void UpdateCursor() {
		if (cursor != null) {
			cursor.text = mDraggedItem == null ? "" : mDraggedItem.ToString();
		}
	}
}
