using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

/// <summary>
/// Touch, tilt and controller input, controller-only objects and tool animations.
/// </summary>
public class InputTests : Scene {
	TouchControl touch;
	CharacterMotor motor;

	/// <summary>The player on rock, with the touch controls and a camera turned a quarter right.</summary>
	void Player() {
		new GameObject("Menu").AddComponent<WorldManager>().Create("Touch", "1", WorldMode.Normal);
		new GameObject("Terrain").AddComponent<TerrainLoader>();
		var go = Inactive("Player");
		go.transform.position = new Vector3(0.5f, 0, 0.5f);
		touch = go.AddComponent<TouchControl>();
		go.AddComponent<Pause>();
		motor = go.GetComponent<CharacterMotor>();
		touch.moveTouchPad = new GameObject("Stick").AddComponent<UIJoystick>();
		touch.cameraPivot = new GameObject("Camera").transform;
		// With the camera turned 90 degrees, forward on the stick becomes +x in the world.
		touch.cameraPivot.rotation = Quaternion.Euler(0, 90, 0);
		touch.toolsEffect.handTools = new GameObject("Tools").transform;
		// The fields are set by name; a renamed field makes GetField return null and this loop
		// throw.
		foreach (var name in new[] { "up", "down", "left", "right", "upLeft", "upRight", "downLeft", "downRight" })
			typeof(TouchControl.CrossWalk).GetField(name).SetValue(touch.crossWalking, new GameObject(name).AddComponent<CrossController>());
		go.SetActive(true);
	}

	[Fact]
	public void TheStickMovesThePlayerRelativeToTheCameraAtTheSquareOfItsPush() {
		Player();
		Assert.True(touch.enabled);
		touch.moveTouchPad.SendMessage("OnDrag", new Vector2(0, 50));
		Host.Run(1);
		// The expected 0.25 is the stick's push squared, turned onto +x by the camera.
		Near(new Vector3(0.25f, 0, 0), motor.GetDirection());
		// One second of movement at 0.25 of the motor's speed, checked to one decimal.
		Assert.Equal(0.5f + motor.speed * 0.25f, touch.transform.position.x, 1);
		Assert.Equal(0, touch.transform.position.y);
		Assert.True(motor.grounded);

		touch.SendMessage("PauseGame");
		Assert.False(touch.enabled);
		touch.SendMessage("ResumeGame");
		Assert.True(touch.enabled);
		touch.SendMessage("OnEndGame");
		// Ending the game recentres the stick as well as turning the controls off.
		Assert.Equal(Vector2.zero, touch.moveTouchPad.position);
		Assert.False(touch.enabled);
	}

	[Fact]
	public void TheCrossButtonsCountUpFirstAStraightOneMovesStraightAndADiagonalIsNoFasterThanStraight() {
		Player();
		touch.joyMove = false;
		touch.cameraPivot.rotation = Quaternion.identity;
		touch.crossWalking.up.pressed = touch.crossWalking.right.pressed = true;
		Host.Step();
		// With up and right both pressed, up counts first and the move is straight ahead.
		Near(new Vector3(0, 0, 1), motor.GetDirection());
		touch.crossWalking.up.pressed = touch.crossWalking.right.pressed = false;
		touch.crossWalking.upRight.pressed = true;
		Host.Step();
		// A diagonal is normalized to length 1, no faster than a straight move.
		Near(new Vector3(1, 0, 1).normalized, motor.GetDirection());
		touch.crossWalking.upRight.pressed = false;
		touch.crossWalking.down.pressed = true;
		Host.Step();
		Near(new Vector3(0, 0, -1), motor.GetDirection());
	}

	[Fact]
	public void TiltTurnsThePlayerAndLeansTheCameraOnlyWithTiltSteering() {
		Player();
		Input.acceleration = new Vector3(0.2f, 0, 0);
		Host.Run(0.5f);
		// Tilt is ignored until tiltRotation is on.
		Assert.Equal(Quaternion.identity, touch.transform.rotation);
		touch.tiltRotation = true;
		Host.Run(0.5f);
		Input.acceleration = Vector3.zero;
		Assert.InRange(touch.transform.eulerAngles.y, 1, 90);
		Assert.InRange(touch.cameraPivot.eulerAngles.z, 270, 359);
		// Tilting right turns the body right, rolls the camera to between 270 and 359 degrees, and
		// moves the hand tools slightly left.
		Assert.InRange(touch.toolsEffect.handTools.localPosition.x, -0.05f, -0.0001f);
	}

	[Fact]
	public void TheControllerStickTurnsTheViewEachFixedStepWithItsVerticalAxisInverted() {
		var go = Inactive("Player");
		var look = go.AddComponent<MOGALook>();
		look.body = go.transform;
		look.head = new GameObject("Head").transform;
		look.moga = go.AddComponent<MogaManager>();
		look.moga.axes[11] = 1;
		look.moga.axes[14] = 0.5f;
		go.SetActive(true);
		// Ten fixed steps of 0.02 are 0.2 seconds; 6 degrees at axis 1 and 3 at axis 0.5 are both
		// 30 degrees a second per unit of axis.
		for (int i = 0; i < 10; i++) Host.Step(0.02f);
		Assert.Equal(6, go.transform.eulerAngles.y, 2);
		Assert.Equal(3, look.head.eulerAngles.x, 2);
	}

	[Fact]
	public void ControllerOnlyObjectsTurnOffAtTheEndOfTheFrameByTheControllerState() {
		var check = new GameObject("Check").AddComponent<ControllerCheck>();
		check.moga = check.gameObject.AddComponent<MogaManager>();
		check.moga.connected = true;
		// One frame lets the check read the connected controller.
		Host.Step();
		var forPad = Inactive("Pad hints");
		forPad.AddComponent<ifNoMOGA>();
		var forMouse = Inactive("Mouse hints");
		forMouse.AddComponent<ifMOGA>();
		forPad.SetActive(true);
		forMouse.SetActive(true);
		// The switch waits for the end of the frame, so the object is still active here.
		Assert.True(forMouse.activeSelf);
		Host.Step();
		Assert.True(forPad.activeSelf);
		Assert.False(forMouse.activeSelf);
		// hasController is static and would carry into later tests.
		ControllerCheck.hasController = false;
	}

	[Fact]
	public void ToolsPlayDigWhileDiggingPlaceOnRequestAndIdleOtherwise() {
		var go = Inactive("Hand");
		var animation = go.AddComponent<Animation>();
		var place = go.AddComponent<PlaceAnimation>();
		place.placeAnimationName = new[] { "place" };
		place.digAnimationName = new[] { "dig", "chop" };
		place.idleAnimationName = "idle";
		var player = new GameObject("Player");
		var digger = player.AddComponent<Digger>();
		go.SetActive(true);
		place.AssignDigger(player);
		Host.Step();
		Assert.True(animation.IsPlaying("idle"));
		digger.percentage = 0.5f;
		Host.Step();
		// Either dig name may be the one played.
		var dig = animation.IsPlaying("dig") ? "dig" : "chop";
		Assert.True(animation.IsPlaying(dig) && animation.IsPlaying("idle"));
		Host.Run(0.5f);
		Assert.True(animation.IsPlaying(dig));
		digger.percentage = 0;
		go.SendMessage("PlaceAnim");
		Assert.True(animation.IsPlaying("place"));

		var torch = Inactive("Torch");
		var torchAnimation = torch.AddComponent<Animation>();
		var flame = torch.AddComponent<TorchAnimation>();
		flame.walkAnimationName = "walk";
		flame.idleAnimationName = "still";
		flame.flameAnimationName = "flame";
		flame.motor = player.AddComponent<CharacterMotor>();
		torch.SetActive(true);
		Host.Step();
		Assert.True(torchAnimation.IsPlaying("flame") && torchAnimation.IsPlaying("still"));
		flame.motor.SetInputMoveDirection(0, Vector3.forward);
		// Moving while grounded switches the torch from its idle clip to walk; the flame keeps
		// playing.
		flame.motor.grounded = true;
		Host.Step();
		Assert.True(torchAnimation.IsPlaying("flame") && torchAnimation.IsPlaying("walk"));
	}
}
