using UnityEngine;

/// <summary>
/// Sets the breath's rate, per second, by where the head is: in air or in liquid.
/// </summary>
public class Breathe : MonoBehaviour {
	public float airBreathAdj = 10;
	public float liquidBreathAdj = -5;
	public CharacterAttributeRegen regen;
	public TerrainNavigator head;

	void Start() {
		head.EnterBlock += block => UpdateRate();
	}

	public void UpdateRate() {
		regen.baseMaxValue = head.block.type != null && head.block.IsLiquid ? liquidBreathAdj : airBreathAdj;
	}
}
