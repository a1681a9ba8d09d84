using UnityEngine;

public class TerrainCharacterController : MonoBehaviour {
}
