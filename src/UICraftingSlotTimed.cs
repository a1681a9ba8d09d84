using UnityEngine;

public class UICraftingSlotTimed : MonoBehaviour {
}
