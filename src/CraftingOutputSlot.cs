using System.Collections;
using UnityEngine;

/// <summary>
/// The output slot of a crafting grid: what the grid's items make, and taking it.
/// </summary>
public abstract class CraftingOutputSlot : UIItemSlot {
	public const float LongHoldSeconds = 0.5f;

	public RecipeManager recipeManager;
	public InventoryCollector inventoryCollector;
	public AudioClip grabSound;
	public AudioClip placeSound;
	public bool longHoldEnabled;
	public float totalDrag;

	/// <summary>
	/// The grid's input items, row by row.
	/// </summary>
	public InvGameItem[,] grid = new InvGameItem[3, 3];

	public virtual IRecipe getRecipe() {
		return recipeManager.search(new Recipe(grid));
	}

	/// <summary>
	/// Takes the ingredients of that many crafts out of the grid.
	/// </summary>
	protected void Craft(int times) {
		var input = new Recipe(grid);
		((Recipe)recipeManager.search(input)).Consume(input, times);
		for (int x = 0; x < grid.GetLength(0); x++) {
			for (int y = 0; y < grid.GetLength(1); y++) {
				if (grid[x, y] != null && grid[x, y].count <= 0) {
					grid[x, y] = null;
				}
			}
		}
	}

	/// <summary>
	/// Holding the slot a while takes half of it.
	/// </summary>
	IEnumerator LongHold() {
		longHoldEnabled = true;
		yield return new WaitForSeconds(LongHoldSeconds);
		if (longHoldEnabled) {
			DragHalf();
		}
	}

	public abstract void OnPress(bool pressed);
	public abstract void OnClick();
	public abstract void OnLeftClick();
	public abstract void OnDrag(Vector2 delta);
	public abstract void DragHalf();
	public abstract void DragOne();
	public abstract void GrabAll();
}
