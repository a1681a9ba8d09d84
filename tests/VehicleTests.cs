using System;
using System.Linq;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

public class VehicleTests : Scene {
	GameObject player;
	InventoryCollector inventory;
	UILabel hud;

	/// <summary>The player on rock with its inventory and the HUD.</summary>
	void Play() {
		new GameObject("Menu").AddComponent<WorldManager>().Create("Rides", "1", WorldMode.Normal);
		new GameObject("Terrain") { tag = "Terrain" }.AddComponent<TerrainLoader>();
		Items();
		inventory = new GameObject("Inventory") { tag = "Inventory" }.AddComponent<InventoryCollector>();
		player = new GameObject("Player") { tag = "Player" };
		// The player stands at the centre of block (0,0).
		player.transform.position = new Vector3(0.5f, 0, 0.5f);
		player.AddComponent<CharacterMotor>();
		var go = Inactive("HUD");
		hud = go.AddComponent<UILabel>();
		go.AddComponent<Notify>().label = hud;
		go.SetActive(true);
		// The mount is static and is reset so one test's ride does not leak into the next.
		PlayerMounted.mounted = null;
	}

	Car Car() {
		var go = Inactive("Car");
		// The car sits in block (5,0,5), the block later turned to water.
		go.transform.position = new Vector3(5.5f, 0, 5.5f);
		var car = go.AddComponent<Car>();
		go.AddComponent<CharacterMotor>();
		car.animation = go.AddComponent<Animation>();
		car.animation.clip = new AnimationClip { name = "drive" };
		car.idleAnimationName = "idle";
		car.idleWipersAnimationName = "wipers";
		car.audio = go.AddComponent<AudioSource>();
		car.filledBar = go.AddComponent<UIFilledSprite>();
		car.countLabel = new GameObject("Count").AddComponent<UILabel>();
		car.speedLabel = new GameObject("Speed").AddComponent<UILabel>();
		car.wheels = new[] { new GameObject("Wheel") };
		go.SetActive(true);
		// One frame lets the car's startup run before it is clicked.
		Host.Step();
		return car;
	}

	[Fact]
	public void TheCarDrivesOnAUnitOfFuelEveryTenSecondsHoweverOftenMountedAndStopsTenSecondsAfterDismounting() {
		Play();
		inventory.Collect("Fuel", 0, 2);
		var car = Car();
		// Mounting, dismounting and mounting again must not use more fuel than one mount.
		car.SendMessage("OnClick");
		PlayerMounted.UnMount();
		car.SendMessage("OnClick");
		player.GetComponent<CharacterMotor>().SetInputMoveDirection(1, Vector3.forward);
		Host.Run(1.5f);
		Assert.True(car.canDrive && car.audio.isPlaying && car.animation.IsPlaying("idle"));
		Assert.Equal(new[] { "10", "2" }, new[] { car.speedLabel.text, car.countLabel.text });
		Assert.True(car.transform.position.z > 6);
		// The rider sits one unit above the car.
		Near(car.transform.position + Vector3.up, player.transform.position);
		Assert.NotEqual(Quaternion.identity, car.wheels[0].transform.rotation);
		// At 11.5 seconds the bar reads 0.75 and is still green.
		Host.Run(10);
		Assert.Equal(0.75f, car.filledBar.fillAmount);
		Assert.Equal(Color.green, car.filledBar.color);

		PlayerMounted.UnMount();
		// The engine runs ten seconds after dismounting: still drivable at 9 seconds, stopped by
		// 11.
		Host.Run(9);
		Assert.True(car.canDrive);
		Host.Run(2);
		Assert.False(car.canDrive || car.audio.isPlaying);
	}

	[Fact]
	public void NoFuelOrWaterStopsTheCarWithAWarningAndRemountingKeepsTheEngine() {
		Play();
		var car = Car();
		car.SendMessage("OnClick");
		var stick = player.GetComponent<CharacterMotor>();
		stick.SetInputMoveDirection(1, Vector3.forward);
		Host.Run(1.5f);
		stick.SetInputMoveDirection(1, Vector3.zero);
		// Without fuel the car never leaves its start z of 5.5.
		Assert.Equal(5.5f, car.transform.position.z);
		Assert.Equal("Not enough Fuel!", hud.text);
		Assert.Equal(Color.red, car.speedLabel.color);
		inventory.Collect("Fuel", 0, 1);
		car.SendMessage("OnClick");
		var other = Car();
		other.SendMessage("OnClick");
		// While riding one car, another cannot be mounted.
		Assert.False(other.mounted);
		PlayerMounted.UnMount();
		// Remounting after 5 seconds keeps the engine; 11 seconds after the dismount it can still
		// drive.
		Host.Run(5);
		car.SendMessage("OnClick");
		Host.Run(6);
		Assert.True(car.canDrive);

		// Water in the car's own block stops it within two seconds.
		TerrainLoader.instance.world[5, 0, 5] = new Block(BlockTypes.Water);
		Host.Run(2);
		Assert.Equal("Can't drive in water!", hud.text);
		Assert.False(car.canDrive);
	}

	[Fact]
	public void TheBoatsAnimationFollowsItsRiderAndItsEngineSoundsWhileItSwims() {
		Play();
		TerrainLoader.instance.world[3, 0, 3] = new Block(BlockTypes.Water);
		var go = Inactive("Boat");
		go.transform.position = new Vector3(3.5f, 0.5f, 3.5f);
		var motor = go.AddComponent<BoatMotor>();
		// No gravity and no speed keep the boat on its water block.
		motor.swimming.gravity = 0;
		motor.speed = 0;
		var boat = go.AddComponent<Boat>();
		boat.animation = go.AddComponent<Animation>();
		boat.audio = go.AddComponent<AudioSource>();
		boat.forwardAnimationName = "forward";
		boat.backAnimationName = "back";
		boat.rightAnimationName = "right";
		boat.leftAnimationName = "left";
		boat.idleAnimationName = "idle";
		go.SetActive(true);
		// The engine idles and sounds with no rider, and the player stays where placed.
		Host.Run(1.1f);
		Assert.True(boat.animation.IsPlaying("idle") && boat.audio.isPlaying);
		Assert.Equal(new Vector3(0.5f, 0, 0.5f), player.transform.position);
		boat.SendMessage("OnClick");
		// Input (1,0,-1) plays the "right" animation once the rider is on.
		player.GetComponent<CharacterMotor>().SetInputMoveDirection(1, new Vector3(1, 0, -1));
		Host.Step();
		Host.Step();
		Assert.True(boat.animation.IsPlaying("right"));
	}

	Elevator elevator;
	Inventory settings;
	CameraEffect effect;

	/// <summary>An elevator on a pipe that runs two blocks ahead (-x), then both up and right.</summary>
	void Elevator() {
		Play();
		var world = TerrainLoader.instance.world;
		// Pipe runs through (-1,1,0) and (-2,1,0), then branches up to (-2,3,0) and right to
		// (-2,1,1).
		foreach (var x in new[] { -1, -2 }) world[x, 1, 0] = new Block(BlockTypes.ElectricPipe);
		world[-2, 2, 0] = world[-2, 3, 0] = world[-2, 1, 1] = new Block(BlockTypes.ElectricPipe);
		var go = Inactive("Settings");
		go.tag = "Settings";
		settings = go.AddComponent<Inventory>();
		settings.flight = go.AddComponent<FlyController>();
		// Flying is on so the test can see mounting turn it off.
		settings.flight.flying = true;
		settings.ElevatorButtons = Inactive("Elevator buttons").AddComponent<ElevatorButtons>();
		go.SetActive(true);
		var health = new GameObject("Health") { tag = "PlayerHealth" }.AddComponent<CharacterAttributeScaled>();
		health.baseMaxValue = 100;
		// Health starts full, so setting it to 0 later is a death.
		health.Recover();
		effect = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<CameraEffect>();
		effect.gameObject.AddComponent<Camera>();
		elevator = new GameObject("Elevator").AddComponent<Elevator>();
		elevator.transform.position = new Vector3(0.5f, 1.5f, 0.5f);
		elevator.saddlePivot = new GameObject("Seat").transform;
		elevator.saddlePivot.parent = elevator.transform;
		// The seat is half a block above the elevator.
		elevator.saddlePivot.localPosition = new Vector3(0, 0.5f, 0);
		Host.Step();
	}

	[Fact]
	public void TheElevatorCarriesItsRiderAlongThePipeAndTurnsUpFirstAtItsEnd() {
		Elevator();
		elevator.SendMessage("OnClick");
		Assert.True(settings.ElevatorButtons.gameObject.activeSelf && EventFallthrough.hideSelector);
		Assert.False(settings.flight.flying);
		// While riding, the camera drops half a block.
		Assert.Equal(-0.5f, effect.PositionOffset.y);
		settings.ElevatorButtons.SendMessage("OnForward");
		Host.Run(3.5f);
		// After 3.5 seconds it is at the pipe's end, x -1.5 at height 1.5.
		Assert.Equal(-1.5f, elevator.transform.position.x, 1);
		Assert.Equal(1.5f, elevator.transform.position.y, 1);
		Host.Run(2);
		// At the branch it goes up, not right: x stays -1.5 while y rises.
		Assert.InRange(elevator.transform.position.y, 2, 3.5f);
		Assert.Equal(-1.5f, elevator.transform.position.x, 1);
		Near(elevator.saddlePivot.position, player.transform.position);

		// An open window halts the elevator where it is.
		settings.openWindow = new GameObject("Window");
		Vector3 stopped = elevator.transform.position;
		Host.Run(2);
		Assert.Equal(stopped, elevator.transform.position);
		// Death dismounts the rider one unit above the seat and hides the buttons.
		GameObject.FindWithTag("PlayerHealth").GetComponent<CharacterAttributeScaled>().value = 0;
		Assert.False(elevator.mounted || settings.ElevatorButtons.gameObject.activeSelf);
		Near(elevator.saddlePivot.position + Vector3.up, player.transform.position);
	}

	[Fact]
	public void AGeneratorBesideTheElevatorOrATeleportStopsIt() {
		Elevator();
		// A generator next to (-1,1,0) stops the ride there, one block along at x -0.5.
		TerrainLoader.instance.world[-1, 1, 1] = new Block(BlockTypes.Generator);
		elevator.MoveForward();
		Host.Run(4);
		Assert.Equal(new Vector3(-0.5f, 1.5f, 0.5f), elevator.transform.position);
		elevator.moving = global::Elevator.Moving.Backward;
		Host.Run(1.1f);
		// A teleport halts even a backward-moving elevator.
		new GameObject("Teleport").AddComponent<TeleportEffect>();
		Host.Run(2);
		Assert.Equal(global::Elevator.Moving.Stop, elevator.moving);
	}

	[Fact]
	public void TheDivingSuitKeepsBreathAndHoldsTheDiverWhileFuelledAndTurnsGravityWithout() {
		Play();
		inventory.Collect("Fuel", 0, 1);
		var motor = player.GetComponent<CharacterMotor>();
		var breathe = Inactive("Breath").AddComponent<Breathe>();
		breathe.regen = breathe.gameObject.AddComponent<CharacterAttributeRegen>();
		breathe.regen.attribute = breathe.gameObject.AddComponent<CharacterAttributeScaled>();
		breathe.head = breathe.gameObject.AddComponent<TerrainNavigator>();
		breathe.gameObject.SetActive(true);
		var suit = Inactive("Diving suit").AddComponent<SubmarineTool>();
		suit.breath = breathe;
		suit.audioSource = suit.gameObject.AddComponent<AudioSource>();
		suit.coalCountObj = Inactive("Fuel count");
		suit.label = suit.coalCountObj.AddComponent<UILabel>();
		suit.gameObject.SetActive(true);
		Host.Run(0.1f);
		// While fuelled, swimming gravity is 0 and breath max is 100.
		Assert.Equal(new[] { 0f, 100f }, new[] { motor.swimming.gravity, breathe.regen.baseMaxValue });
		Assert.True(suit.audioSource.isPlaying);
		Assert.Equal("Fuel: [00FF00]1", suit.label.text);
		// After 40 seconds the single fuel is gone: gravity -2, breath max -100, and a warning.
		Host.Run(40);
		Assert.Equal("Fuel: [00FF00]0", suit.label.text);
		Assert.Equal(new[] { -2f, -100f }, new[] { motor.swimming.gravity, breathe.regen.baseMaxValue });
		Assert.Equal("Not enough Fuel!", hud.text);
		suit.enabled = false;
		// Disabling the suit sets 2 and 10 at once, and they stay while it is off.
		Assert.Equal(new[] { 2f, 10f }, new[] { motor.swimming.gravity, breathe.regen.baseMaxValue });
		Host.Run(2);
		Assert.Equal(new[] { 2f, 10f }, new[] { motor.swimming.gravity, breathe.regen.baseMaxValue });
	}

	SummonerRevive summoner;

	GameObject[] Pets() {
		// The registered wolf template is inactive, so only active pets count.
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<PetHealth>(), p => p.gameObject.activeSelf).Select(p => p.gameObject).ToArray();
	}

	void Summoner() {
		Play();
		new GameObject("Master").AddComponent<MasterDatabase>();
		var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.transform.position = player.transform.position;
		var wolf = Inactive("Wolf");
		wolf.AddComponent<PetHealth>();
		Resources.Register("Pets/Wolf", wolf);
		var go = Inactive("Summon wolf");
		summoner = go.AddComponent<SummonerRevive>();
		go.AddComponent<SpawnPlacer>();
		summoner.prefabName = "Wolf";
		summoner.summonEffect = Inactive("Puff");
		summoner.player = player.transform;
		summoner.summonMessage = go.AddComponent<UIButtonMessage>();
		summoner.summonSprite = go.AddComponent<UISlicedSprite>();
		summoner.summonActive = new GameObject("Active").AddComponent<UISlicedSprite>();
		summoner.revivalMinutes = 60;
		summoner.revivalCost = 1;
		summoner.revivalSpeedUp = CraftingTests.SpeedUp<PurchaseSpeedUp>();
		new GameObject("Sounds") { tag = "PurchaseSounds" }.AddComponent<AudioSource>();
		go.SetActive(true);
		Host.Step();
	}

	[Fact]
	public void ThePetIsSummonedInFrontOfThePlayerOnceAndSentAway() {
		Summoner();
		summoner.UseButton();
		// A second press before the pet appears adds no second pet.
		summoner.UseButton();
		Host.Run(0.2f);
		var pet = Assert.Single(Pets());
		// The pet appears three units in front of the player.
		Near(player.transform.position + Vector3.forward * 3, pet.transform.position);
		Assert.True(summoner.summonActive.enabled);
		summoner.UseButton();
		Host.Run(0.2f);
		Assert.Empty(Pets());
		Assert.Contains("Analytics: PetHide pet:Wolf(Clone)", Log);
	}

	[Fact]
	public void ADeadPetWaitsItsRevivalTimeKeptPerCharacterUnlessTheSpeedUpIsBoughtWhichCostsNothingOnceTheTimeIsOut() {
		Summoner();
		summoner.UseButton();
		Host.Run(0.2f);
		Assert.Single(Pets()).GetComponent<PetHealth>().AddjustCurrentHealth(-100);
		Host.Step();
		Assert.Empty(Pets());
		Assert.True(summoner.canRevive);
		// The revival time is kept under the key "Summon wolf" in the character's prefs.
		Assert.InRange((DateTime.Parse(CharPrefs.Current().GetString("Summon wolf")) - DateTime.Now).TotalMinutes, 14, 15);
		// Reactivating reads the wait back from those prefs.
		summoner.gameObject.SetActive(false);
		summoner.gameObject.SetActive(true);
		Assert.True(summoner.canRevive);

		DiamondManager.Award(20);
		Host.Step();
		summoner.UseButton();
		// The speed-up costs 15 of 20 diamonds, leaving 5.
		Assert.Equal(20 - 15, DiamondManager.amount);
		Assert.False(summoner.canRevive);
		summoner.UseButton();
		Host.Run(0.2f);
		Assert.Single(Pets()).GetComponent<PetHealth>().AddjustCurrentHealth(-100);
		Host.Step();
		Assert.InRange((DateTime.Parse(CharPrefs.Current().GetString("Summon wolf")) - DateTime.Now).TotalMinutes, 14, 15);
		// Once the wait is over, reviving costs nothing: 5 + 15 stays 20.
		summoner.revivalSpeedUp.displayTime.finalTime = DateTime.Now;
		DiamondManager.Award(15);
		Host.Step();
		summoner.UseButton();
		Host.Run(0.2f);
		Assert.Equal(20, DiamondManager.amount);
		Assert.Single(Pets());
	}
}
