using UnityEngine;

public class FGWorker : MonoBehaviour {
}
