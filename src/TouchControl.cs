using UnityEngine;

[RequireComponent(typeof (TerrainCharacterController))]
[RequireComponent(typeof (CharacterMotor))]

public class TouchControl : MonoBehaviour
{
	public bool canWalk = true;
	public CharacterMotor motor;
	public UIJoystick moveTouchPad;
	public Transform cameraPivot;

	private Transform thisTransform;
	private Vector3 directionVector;
	private Vector3 rotationVector;

	public bool enableToolsEffect = true;
	public bool enabledCameraTiltEffect = true;

	public bool tiltRotation;

	public bool joyMove = true;
	public TouchControl.CrossWalk crossWalking = new TouchControl.CrossWalk();
	public TouchControl.Tilt tilt = new TouchControl.Tilt();
	public TouchControl.TiltCameraEffect cameraEffect = new TouchControl.TiltCameraEffect();
	public TouchControl.HandToolsEffect toolsEffect = new TouchControl.HandToolsEffect();

	[System.Serializable]
	public class CrossWalk
	{
		public CrossController up;
		public CrossController down;
		public CrossController left;
		public CrossController right;
		public CrossController upLeft;
		public CrossController upRight;
		public CrossController downLeft;
		public CrossController downRight;
		public float horVector;
		public float vertVector;
	}

	[System.Serializable]
	public class Tilt
	{
		public Vector3 calibrate;
		public float tiltTurnSpeed = 10f;
		public float maxTilt = 50f;
		public float sensitivity = 0.1f;
		public float maxTiltTurnLean = 50f;
		public Vector3 euler = Vector3.zero;
		public Vector3 eulerPlayer = Vector3.zero;
	}

	[System.Serializable]
	public class TiltCameraEffect
	{
		public float cameraAmount = 15f;
		public float cameraMaxAmount = 20f;
		public float cameraSmooth = 3f;
	}

	[System.Serializable]
	public class HandToolsEffect
	{
		public Transform handTools;
		public float handToolAmount = 0.01f;
		public float handToolMaxAmount = 0.05f;
		public float toolSmooth = 3f;
		public Vector3 defoult;
	}

	public bool debug;

	public void OnEnable()
	{
		if (!Input.multiTouchEnabled)
		{
			enabled=false;
		}
	}

	void Start()
	{
		thisTransform = GetComponent<Transform>();
		if (motor == null)
		{
			motor = GetComponent<CharacterMotor>();
		}

		toolsEffect.defoult = toolsEffect.handTools.transform.localPosition;

		Debug.Log(string.Format("Screen dpi is {0} ", Screen.dpi));
	}
	
	void OnEndGame(){
		moveTouchPad.OnDisable();
		enabled = false;
	}
	
	void Update()
	{
		// no joystick or it cannot be reached
		if( moveTouchPad == null)
			return;

		if( joyMove && moveTouchPad != null ){
			directionVector = new Vector3(moveTouchPad.position.x, 0, moveTouchPad.position.y);
		}else // return to stacked pressing crosswalk buttons if release
		{
			crossWalking.horVector = 0f;
			crossWalking.vertVector = 0f;
			// Only the first pressed button in this order counts; up wins over all diagonals.
			if (crossWalking.up.pressed == true)
				crossWalking.vertVector = 1f;
			
			else if (crossWalking.down.pressed == true)
				crossWalking.vertVector = -1f;
			
			else if (crossWalking.left.pressed == true)
				crossWalking.horVector = -1f;
			
			else if (crossWalking.right.pressed == true)
				crossWalking.horVector = 1f;
			
			else if (crossWalking.upLeft.pressed == true)
			{
				crossWalking.vertVector = 1f;
				crossWalking.horVector = -1f;
			}
			
			else if (crossWalking.upRight.pressed == true)
			{
				crossWalking.vertVector = 1f;
				crossWalking.horVector = 1f;
			}
			
			else if (crossWalking.downLeft.pressed == true)
			{
				crossWalking.vertVector = -1f;
				crossWalking.horVector = -1f;
			}
			
			else if (crossWalking.downRight.pressed == true)
			{
				crossWalking.vertVector = -1f;
				crossWalking.horVector = 1f;
			}
			directionVector = new Vector3(crossWalking.horVector, 0f, crossWalking.vertVector);
		}
		
		if ( debug )
			Debug.Log("position "+moveTouchPad.position);
		
		// Make sure the diagonal direction is not faster than forward/sideways
		if (canWalk == true && directionVector != Vector3.zero)
		{
			// Normalises then squares the clamped length: stick at 0.5 gives speed 0.25, and
			// diagonal crosswalk input of length 1.41 is capped at 1.
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			directionLength = Mathf.Min(1, directionLength);
			directionLength *= directionLength;	// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			directionVector = directionVector * directionLength;
		}
		if ( debug )
			Debug.Log("direction vector "+directionVector+" camera rotation " + cameraPivot.rotation );

			// Apply the direction to the CharacterMotor in worldspace, reletive to the camera
			motor.SetInputMoveDirection(1, cameraPivot.rotation * directionVector);

		if (tiltRotation){
			// Rotate It with tilt
			Vector3 tiltVector = Input.acceleration - tilt.calibrate;
			// Forward tilt counts twice as much as sideways tilt.
			tiltVector.y *= 2;
			// Yaw builds up every frame while the device is tilted, so holding a tilt keeps
			// turning at tiltTurnSpeed per unit of tilt.
			tilt.eulerPlayer.y += tiltVector.x * tilt.tiltTurnSpeed;
			tilt.euler.y +=  tiltVector.x * tilt.tiltTurnSpeed;

			if (enabledCameraTiltEffect){
				// Lean and pitch move 20 percent of the way to the target each frame, smoothing
				// sensor noise.
				tilt.euler.z = Mathf.Lerp( tilt.euler.z, -tiltVector.x * tilt.maxTiltTurnLean, 0.2f);
			} else {
				tilt.euler.z = 0f; 
			}
			tilt.euler.x = Mathf.Lerp(tilt.euler.x, tiltVector.y * tilt.maxTilt, 0.2f);

			Quaternion target = Quaternion.Euler(tilt.euler);

			// Camera and player rotations follow their targets by the sensitivity fraction per
			// frame; 0.1 closes 10 percent of the gap.
			cameraPivot.rotation = Quaternion.Lerp(cameraPivot.rotation, target, tilt.sensitivity);

			Quaternion targetPlayer = Quaternion.Euler(tilt.eulerPlayer);

			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, targetPlayer, tilt.sensitivity);

			if (enableToolsEffect)
			{
				if (toolsEffect.handTools != null)
				{
					Vector3 toolPos = Vector3.zero;

					// Tool sway is clamped to plus or minus handToolMaxAmount around the rest
					// position saved in Start.
					toolPos.x = Mathf.Clamp( -tiltVector.x * toolsEffect.handToolAmount, -toolsEffect.handToolMaxAmount, toolsEffect.handToolMaxAmount);
					toolPos.y = Mathf.Clamp( tiltVector.y * toolsEffect.handToolAmount, -toolsEffect.handToolMaxAmount, toolsEffect.handToolMaxAmount);

					toolsEffect.handTools.transform.localPosition = Vector3.Lerp(toolsEffect.handTools.transform.localPosition, toolsEffect.defoult + toolPos, Time.deltaTime * toolsEffect.toolSmooth );
				}
			}
		}
		  
	}
	  
}
