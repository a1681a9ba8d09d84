using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// A recipe book entry: the result and the ingredients, white when the inventory holds enough of
/// them (counted by name whatever their data, as recipes match them), red when not; and its
/// buttons for pad navigation.
/// </summary>
public class DisplayRecipe : MonoBehaviour {
	public UILabel label;
	public UIAutoButtonKey[] topButtons;
	public UIAutoButtonKey[] bottomButtons;
	public UIAutoButtonKey itemButton;
	public UIAutoButtonKey purchaseButton;

	public void ShowRecipe(Recipe recipe, InventoryCollector inventory) {
		var text = new StringBuilder(recipe.result.count + " " + recipe.result.name);
		bool enough = true;
		foreach (var need in recipe.ingredients.Cast<InvGameItem>().Where(i => i != null).GroupBy(i => i.name)) {
			int count = need.Sum(i => i.count);
			text.Append("\n" + count + " " + need.Key);
			enough &= inventory.items.Where(i => i.name == need.Key).Sum(i => i.count) >= count;
		}
		label.text = text.ToString();
		label.color = enough ? Color.white : Color.red;
	}
}
