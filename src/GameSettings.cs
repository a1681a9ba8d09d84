using UnityEngine;

public class GameSettings : MonoBehaviour {
}
