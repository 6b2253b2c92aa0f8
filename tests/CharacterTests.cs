/*
 * Checks the character controllers and the swap between a driven car and a walker. Each test
 * builds a scene through EngineHost, sets input axes and buttons, advances frames, and asserts on
 * velocities, rotations, positions and which objects are active. The constructor resets the host
 * before each test. For CharController tests, Runner places players-list entry 8 on a static box,
 * and Step feeds one ground contact at a chosen height before a single frame. The switching test
 * reads the spawned walker from a private field by reflection, then follows the car, walker,
 * controls, shadows and camera target through two switches.
 */
using System.Reflection;
using EVP;
using UnityEngine;
using Xunit;
using static GameplayScenes;

public class CharacterTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so this reset runs before each one and no test
	/// sees another's scene or input.
	/// </summary>
	public CharacterTests ()
	{
		EngineHost.Reset ();
	}

	static void Near (Vector3 expected, Vector3 actual)
	{
		// Compares by straight-line distance with a 0.001 tolerance, so small float error from the
		// physics steps passes; the failure message shows both vectors.
		Assert.True (Vector3.Distance (expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
	}

	// The shop's character (entry 8, Block Runner: CharController on a capsule) on the ground, a
	// static box.
	static CharController Runner (out GameObject ground)
	{
		// Build runs the lambda, and these locals carry what it creates out to the caller, so they
		// are read only after Build returns.
		GameObject g = null;
		CharController runner = null;
		EngineHost.Build (() => {
			PlayersList list = Vehicles.CreatePlayersList ();
			g = Obj ("Ground");
			g.isStatic = true;
			// A 1 m tall box centred at y -0.5 has its top at y 0, the height where the runner is
			// instantiated.
			g.transform.position = new Vector3 (0f, -0.5f, 0f);
			g.AddComponent<BoxCollider> ().size = new Vector3 (50f, 1f, 50f);
			// Index 8 ties the test to the order of the players list; the cast is needed because
			// this Instantiate overload returns Object.
			runner = ((GameObject)Object.Instantiate (list.player[8].prefab, Vector3.zero, Quaternion.identity)).GetComponent<CharController> ();
		});
		ground = g;
		return runner;
	}

	// A physics step with the ground touching the capsule at that height above its bottom.
	static void Step (CharController runner, GameObject ground, float contactHeight)
	{
		// The contact is registered before the frame so the controller sees it in that update; the
		// grounding test shows it counts for that step only, so every grounded step needs its own
		// Step call.
		EngineHost.CollideStay (runner.gameObject, ground, runner.transform.position + Vector3.up * contactHeight);
		EngineHost.Frame ();
	}

	// ---- 25. Characters

	[Fact]
	public void CharacterWalksRunsJumpsAndTurnsOnTheGround ()
	{
		GameObject ground;
		CharController runner = Runner (out ground);
		Rigidbody body = runner.GetComponent<Rigidbody> ();
		EngineHost.SetAxis ("Vertical", 1f);
		Step (runner, ground, 0.05f);
		// Forward input on the ground sets the walk speed, 8, along the facing +z, and the Move
		// parameter reads the full input.
		Near (new Vector3 (0f, 0f, 8f), body.velocity);
		Assert.Equal (1f, runner.animator.GetFloat ("Move"));

		// Run held: the run speed, no jump; then the jump to 2 m (sqrt (2 x 2 x 9.81)) at the next step.
		EngineHost.SetButton ("HorizontalRun", true);
		Step (runner, ground, 0.05f);
		Near (new Vector3 (0f, 0f, 14f), body.velocity);
		EngineHost.SetAxis ("Jump", 1f);
		Step (runner, ground, 0.05f);
		Step (runner, ground, 0.05f);
		Near (new Vector3 (0f, 6.264184f, 14f), body.velocity);
		Assert.Equal (1f, runner.animator.GetFloat ("Jump"));

		EngineHost.SetAxis ("Jump", 0f);
		EngineHost.SetAxis ("Horizontal", 1f);
		// A second of frames with no contact still turns the runner to a yaw of 90 degrees, so
		// turning does not need ground.
		EngineHost.RunSeconds (1f);
		Assert.Equal (90f, runner.transform.eulerAngles.y, 2);
		// Facing +x, the run speed goes along +x; walking back, the backward speed.
		EngineHost.SetAxis ("Horizontal", 0f);
		Step (runner, ground, 0.05f);
		Step (runner, ground, 0.05f);
		// The y part still holds the jump speed through grounded steps, so walking and running set
		// only x and z here.
		Near (new Vector3 (14f, 6.264184f, 0f), body.velocity);
		EngineHost.SetButton ("HorizontalRun", false);
		EngineHost.SetAxis ("Vertical", -1f);
		Step (runner, ground, 0.05f);
		Step (runner, ground, 0.05f);
		// With run released and Vertical at -1, the backward speed 4 points against the +x facing,
		// giving -4 on x.
		Near (new Vector3 (-4f, 6.264184f, 0f), body.velocity);
	}

	// In the air only inAirControl of the input steers; a contact counts as ground only near the
	// feet and for one step; the velocity of a kinematic ground is carried along.
	[Fact]
	public void CharacterIsGroundedOnlyByAContactNearItsFeet ()
	{
		GameObject ground;
		CharController runner = Runner (out ground);
		Rigidbody body = runner.GetComponent<Rigidbody> ();
		EngineHost.SetAxis ("Vertical", 1f);
		EngineHost.SetAxis ("Jump", 1f);
		// No contact yet: in the air, forward input adds only 0.1 to z, and Jump does nothing.
		EngineHost.Frame ();
		Near (new Vector3 (0f, 0f, 0.1f), body.velocity);
		// A contact 1.5 m up is too high to count as ground, so this step stays airborne and z
		// grows again, from 0.1 to 0.2.
		Step (runner, ground, 1.5f);
		Near (new Vector3 (0f, 0f, 0.2f), body.velocity);
		// Near the feet the contact grounds the runner: the held Jump fires and the walk speed 8
		// replaces the air speed.
		Step (runner, ground, 0.05f);
		Near (new Vector3 (0f, 6.264184f, 8f), body.velocity);
		EngineHost.SetAxis ("Jump", 0f);
		// One frame without contact is airborne again: 8 plus 0.1 gives 8.1, while y keeps the
		// jump speed.
		EngineHost.Frame ();
		Near (new Vector3 (0f, 6.264184f, 8.1f), body.velocity);

		GameObject platform = Obj ("Platform");
		Rigidbody lift = platform.AddComponent<Rigidbody> ();
		lift.isKinematic = true;
		lift.velocity = new Vector3 (2f, 0f, 0f);
		platform.AddComponent<BoxCollider> ();
		// Grounded on a kinematic body moving at 2 along x, that velocity is added to the walk
		// velocity, giving (2, y, 8); the contact point comes from Step, not from where the
		// platform stands.
		Step (runner, platform, 0.05f);
		Near (new Vector3 (2f, 6.264184f, 8f), body.velocity);
		// Back on the static ground the platform's velocity is dropped.
		Step (runner, ground, 0.05f);
		Near (new Vector3 (0f, 6.264184f, 8f), body.velocity);
	}

	[Fact]
	public void SimpleCharacterMovesByTheRawAxesSlowerOnDiagonalsAndTurnsItsGraphic ()
	{
		SimpleCharController walker = null;
		EngineHost.Build (() => {
			walker = Obj ("Walker").AddComponent<SimpleCharController> ();
			walker.playergraphic = Obj ("Graphic", walker.transform).transform;
			walker.charAnim = walker.playergraphic.gameObject.AddComponent<Animator> ();
		});
		EngineHost.SetAxis ("Horizontal", 1f);
		EngineHost.RunSeconds (1f);
		// On one axis the walker covers 1.5 m in a second, and the speed parameter stays 0.
		Near (new Vector3 (1.5f, 0f, 0f), walker.transform.position);
		Assert.Equal (0f, walker.charAnim.GetFloat ("speed"));
		EngineHost.SetAxis ("Vertical", 1f);
		EngineHost.RunSeconds (1f);
		// With both axes at 1 it gains 1 m on each axis in the second, x from 1.5 to 2.5 and z
		// from 0 to 1. That is about 1.41 m along the diagonal, less than the 1.5 m on one axis,
		// and the graphic turns to 45 degrees.
		Near (new Vector3 (2.5f, 0f, 1f), walker.transform.position);
		Assert.Equal (1f, walker.charAnim.GetFloat ("speed"));
		Assert.Equal (45f, walker.playergraphic.eulerAngles.y, 1);
	}

	// A walker with its blob shadow and camera target, the alternative to the driven car.
	static void Walker (GameObject root)
	{
		// The walker is tagged Player like the car, the tag the chase preset targets.
		root.tag = "Player";
		root.AddComponent<CharController> ().animator = Obj ("Model", root.transform).AddComponent<Animator> ();
		Obj ("BlobShadow", root.transform);
		Obj ("Cam Target", root.transform).tag = "CamTargetCOM";
		// isChar is set only on the walker's BlobFollow; the car's keeps its default.
		root.AddComponent<BlobFollow> ().isChar = true;
	}

	[Fact]
	public void SwitchPlayerTypeSwapsThePlayersTheirControlsShadowsAndCamera ()
	{
		MultiPlayerTypeManager types = null;
		VehicleCameraController view = null;
		GameObject car = null, drive = null, walk = null;
		EngineHost.Build (() => {
			Vehicles.CreatePlayersList ();
			GameManager game = Obj ("GameManager").AddComponent<GameManager> ();
			GameObject cameraObject = Obj ("Main Camera");
			// One camera object holds the follow controller, given to the game manager, and the
			// switch with one chase preset; its perspective camera is that same object.
			game.vcc = view = cameraObject.AddComponent<VehicleCameraController> ();
			CameraSwitch cameras = cameraObject.AddComponent<CameraSwitch> ();
			cameras.persCamera = cameraObject;
			cameras.orthCamera = Obj ("Ortho Camera");
			CamSwitchSettings chase = new CamSwitchSettings ();
			chase.camDistance = 6f;
			chase.targetTag = "Player";
			cameras.camSettings = new CamSwitchSettings[] { chase };

			car = Obj ("Car");
			car.tag = "Player";
			car.transform.position = new Vector3 (5f, 0f, 5f);
			car.AddComponent<VehicleController> ().centerOfMass = Obj ("CoM", car.transform).transform;
			Obj ("BlobShadow", car.transform);
			car.AddComponent<BlobFollow> ();
			// The car starts as the game's player object at (5, 0, 5), a position the switch later
			// copies.
			game.playerObject = car;

			GameObject controls = Obj ("Controls", Obj ("Canvas").transform);
			drive = Obj ("Drive", controls.transform);
			walk = Obj ("Walk", controls.transform);
			// Only the drive controls start active; the switches below flip the two groups.
			walk.SetActive (false);
			types = Obj ("MultiPlayerTypeManager").AddComponent<MultiPlayerTypeManager> ();
			types.altPlayerType = MultiPlayerTypeManager.Type.Character;
			types.altPlayerPrefab = GameplayScenes.Prefab ("Walker", Walker);
			types.primaryControls = new GameObject[] { drive };
			types.altControls = new GameObject[] { walk };
			// The Switch button calls SwitchPlayerType, so the test drives the swap through a UI
			// click.
			GameplayScenes.Btn ("Switch", controls.transform, types.SwitchPlayerType);
		});
		// After 0.6 s the alternative player has been spawned but is held inactive and kinematic,
		// and the camera still follows the car.
		EngineHost.RunSeconds (0.6f);
		// activeAltPlayer is private, so it is read by reflection; renaming the field breaks this
		// line at run time, not at compile time.
		GameObject walker = (GameObject)typeof (MultiPlayerTypeManager).GetField ("activeAltPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (types);
		Assert.False (walker.activeSelf);
		Assert.True (walker.GetComponent<Rigidbody> ().isKinematic);
		Assert.Same (car.transform, view.target);
		// GameObject.Find returns only active objects, and the walker is inactive, so this finds
		// the car's shadow.
		GameObject carShadow = GameObject.Find ("BlobShadow");

		Assert.True (EngineHost.Click (GameObject.Find ("Switch")));
		EngineHost.Frame ();
		Assert.True (types.isAltActive);
		Assert.False (car.activeSelf);
		Assert.True (walker.activeSelf);
		// The walker appears at the car's position raised 1 m, (5, 1, 5), and becomes a physics
		// body.
		Near (new Vector3 (5f, 1f, 5f), walker.transform.position);
		Assert.False (walker.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (drive.activeSelf);
		Assert.True (walk.activeSelf);
		Assert.False (carShadow.activeSelf);
		// The car is now inactive, so the same Find returns the walker's shadow.
		GameObject walkerShadow = GameObject.Find ("BlobShadow");
		Assert.NotNull (walkerShadow);
		Assert.Same (walker.transform, view.target);

		// Moving the walker first shows that the car comes back at the walker's exact position,
		// with no lift.
		walker.transform.position = new Vector3 (8f, 0f, 2f);
		Assert.True (EngineHost.Click (GameObject.Find ("Switch")));
		EngineHost.Frame ();
		Assert.False (types.isAltActive);
		Assert.True (car.activeSelf);
		Assert.False (walker.activeSelf);
		Near (new Vector3 (8f, 0f, 2f), car.transform.position);
		Assert.True (drive.activeSelf);
		Assert.False (walk.activeSelf);
		Assert.True (carShadow.activeSelf);
		Assert.False (walkerShadow.activeSelf);
		Assert.Same (car.transform, view.target);
	}
}
