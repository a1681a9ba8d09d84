using UnityEngine;

/// <summary>
/// Passes clicks through the HUD to the world; the block selector hides while hideSelector is set.
/// </summary>
public class EventFallthrough : MonoBehaviour {
	public static bool hideSelector;
}
