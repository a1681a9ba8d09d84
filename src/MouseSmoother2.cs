using UnityEngine;

// moves is already relative to dt
[System.Serializable]
public class MouseSmoother2
{
	public Vector2 MouseSensitivity = new Vector2(5f, 5f);
	public bool MouseAcceleration = true;        // Enable or disable the system that makes us move faster if we move the mouse faster. Recommended to leave this on if the mouse smoothing is on, and vice versa.
	public float MouseAccelerationThreshold = 0.1f; // If the relative speed of the mouse (relative to 60FPS) in a given frame is higher than this, then mouse acceleration will kick in and increase the speed of the mouse.
	/// <summary>
	/// Not read by the shown code.
	/// </summary>
	public float timeAverage = 0.05f;

	public void Reset(){

	}

	public Vector2 UpdateMouseLook( Vector2 mouseMove, float deltaTime){
		// Scales by deltaTime times 60; at 60 FPS with deltaTime about 1/60 the input passes
		// through unchanged.
		Vector2 dif = mouseMove * deltaTime * 60; // 60 frames per second assume

		// Mouse acceleration is where as you move the mouse more sharply, it moves even faster. It's done here by checking your relative mouse movement and adding a multiple on top, so the mouse-boost is only added to the current mouse movement rather than the averaged mouse movement. This is to prevent excessively sharp mouse movement when in small mouse movement situations.
		float mouseBoost = 0f;
		if( MouseAcceleration ){
			float speedHor = dif.x;
			float speedVert = dif.y;
			// Boost uses the full scaled speed with no frame-time division, unlike MouseSmoother.
			// At speed 0.1 or below it stays zero; at 0.5 the sensitivity of 5 becomes 5.5.
			mouseBoost = Mathf.Sqrt(speedHor*speedHor + speedVert*speedVert); 
			mouseBoost = mouseBoost<=MouseAccelerationThreshold?0f:mouseBoost;
		}

		float hrot = dif.x * (MouseSensitivity.x + mouseBoost);
		float vrot = dif.y * (MouseSensitivity.y + mouseBoost);
		return new Vector2(hrot, vrot);
	}

}
