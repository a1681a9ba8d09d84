using UnityEngine;
using System.Collections.Generic;

// mouse inputs are relative to 60FPS
[System.Serializable]
public class MouseSmoother
{
	public Vector2 MouseSensitivity = new Vector2(5f, 5f);
	public int MouseSmoothSteps = 10;            // Set the number of steps that mouse smoothing should take. Higher numbers will cause more mouse lag but smoother mouse action, lower numbers will give less mouse lag but more jitter.
	public float MouseSmoothWeight = 0.5f;       // Specify how much each additional mouse step before the last should matter. Eg. if this is 0.7 then the last step will be worth 70% of the total movement - the one before that will be worth 70% of that, the one before that will be worth 70% of 70% of the total, etc.
	public bool MouseAcceleration = true;        // Enable or disable the system that makes us move faster if we move the mouse faster. Recommended to leave this on if the mouse smoothing is on, and vice versa.
	public float MouseAccelerationThreshold = 0.4f; // If the relative speed of the mouse (relative to 60FPS) in a given frame is higher than this, then mouse acceleration will kick in and increase the speed of the mouse.

	// mouse smoothing data
	List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();

	/// <summary>
	/// Refills the buffer with MouseSmoothSteps zero entries so smoothing starts from rest instead
	/// of from stale movement.
	/// </summary>
	public void Reset(){
		m_MouseSmoothBuffer.Clear();
		for (int i=0; i < MouseSmoothSteps; i++){
			m_MouseSmoothBuffer.Add(Vector2.zero);
		}
	}

	public Vector2 UpdateMouseLook( Vector2 mouseMove){
			// Clamp mouse smooth steps and weights in between acceptable ranges
		MouseSmoothSteps = Mathf.Clamp(MouseSmoothSteps, 1, 20);
		MouseSmoothWeight = Mathf.Clamp01(MouseSmoothWeight);

		// Discard older mouse movement data that we don't intend to use anymore.
		while(m_MouseSmoothBuffer.Count > MouseSmoothSteps)
			m_MouseSmoothBuffer.RemoveAt(0);

		// Insert this new frame's mouse movement data
		m_MouseSmoothBuffer.Add( mouseMove );

		// Calculate this frame's mouse movement relative to a standard 60FPS refresh rate (i.e. if the player is displaying at 60FPS, this mouse movement will display exactly as they see it. If they're playing at a higher FPS, the movement will be lower, and if they are playing at a lower FPS the movement will be higher)
		float invTimeRelativeTo60Fps = Time.deltaTime * 60;

		// Newest sample gets weight 1, each older one is scaled by MouseSmoothWeight divided by
		// the frame-time factor. At 60 FPS with weight 0.5 the weights run 1, 0.5, 0.25 and so on.
		float weightOfLastIteration = 1f;
		Vector2 smoothedMouseMovement = Vector2.zero;
		float divideByThis = 0f;
		// Index 0 is never summed, so only Count-1 samples contribute; with 10 steps plus the new
		// sample, 10 of 11 entries are used.
		for(int i = m_MouseSmoothBuffer.Count-1; i>0; i--){ // We skip the first mouse position not just because we'll get a null one but also because it would be the first on a list of oldest to newest and hence would be used for an unnaturally large mouse movement.
			smoothedMouseMovement += m_MouseSmoothBuffer[i] * weightOfLastIteration;
			divideByThis += weightOfLastIteration * 1; // we've recorded MouseMovementRecorded number of frames which are all 1/invTimeRelativeTo60Fps long - these need to be included in the average.
			weightOfLastIteration *= MouseSmoothWeight/invTimeRelativeTo60Fps; // Change so that the weighting decreases for older entries
		}
		// Divide the smoothed reading by the number we're basing it off, so the result is an average of the last readings rather than just a sum. Have to prevent divide by 0 error which can occur sometimes...
		divideByThis = Mathf.Max(1f, divideByThis); // Ensure this is never 0 so we don't get a divide by 0 error.
		Vector2 mouseMovementOutput = smoothedMouseMovement / divideByThis;

		// Mouse acceleration is where as you move the mouse more sharply, it moves even faster. It's done here by checking your relative mouse movement and adding a multiple on top, so the mouse-boost is only added to the current mouse movement rather than the averaged mouse movement. This is to prevent excessively sharp mouse movement when in small mouse movement situations.
		float mouseBoost = 0f;
		float speedHor = Mathf.Abs(mouseMovementOutput.x);
		float speedVert = Mathf.Abs(mouseMovementOutput.y);
		if( MouseAcceleration ){
			// Speed is divided by the frame-time factor so the threshold compares movement per 60
			// FPS frame. At 30 FPS the factor is 2, so a speed of 1 becomes 0.5.
			mouseBoost = Mathf.Sqrt(speedHor*speedHor + speedVert*speedVert) / invTimeRelativeTo60Fps; // As a vector that's proportional to the relative movement of the mouse this frame.
			// Below or at the threshold there is no boost at all; above it the whole speed is
			// added to the sensitivity, giving a jump rather than a ramp.
			mouseBoost = mouseBoost<=MouseAccelerationThreshold?0f:mouseBoost;
		}

		float hrot = mouseMovementOutput.x * (MouseSensitivity.x + mouseBoost);
		float vrot = mouseMovementOutput.y * (MouseSensitivity.y + mouseBoost);
		return new Vector2(hrot, vrot);

	}

}
