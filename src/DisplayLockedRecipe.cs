using UnityEngine;

/// <summary>
/// A locked recipe book entry: what unlocks it.
/// </summary>
public class DisplayLockedRecipe : MonoBehaviour {
	public UILabel label;

	public void ShowRecipe(Recipe recipe) {
		label.text = recipe.desc;
	}
}
