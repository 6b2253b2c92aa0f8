/*
 * Checks helicopter flight and breaking, camera presets and followers, and HUD widgets. Each test
 * builds objects through EngineHost, drives input and time, and asserts on public fields. Round
 * saves Level 1, registers a scene whose builder is GameplayScenes.BuildRound with a mode
 * callback, loads it, runs one frame and can tap play. BuildChopper assembles the helicopter parts
 * on a body 10 m up and collects the parts the tests touch. Most checks sample state after a set
 * number of seconds or frames, so they depend on the order in which time is run.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayScenes;

public class HelicopterCameraHudTests
{
	public HelicopterCameraHudTests ()
	{
		// xUnit creates a new instance per test, so every test starts from a freshly reset host.
		EngineHost.Reset ();
	}

	// A round of the given scene, built as GameplayScenes builds it with the mode's own objects,
	// on level 1, and started by tapping the intro away.
	internal static GameplayScenes.Round Round (string scene, System.Action<GameplayScenes.Round> mode, bool play = true)
	{
		// Saved before the scene loads so the round is built on Level 1.
		PlayerPrefs.SetString (Vehicles.PrefsPrefix + "SelectedLevelGameObjectName", "Level 1");
		GameplayScenes.Round round = null;
		EngineHost.RegisterScenes (SceneList.BuildList ());
		// The builder's lambda assigns round, which is read only after LoadScene and one Frame
		// have run.
		EngineHost.RegisterScene (scene, () => round = GameplayScenes.BuildRound (mode));
		EngineHost.LoadScene (scene);
		EngineHost.Frame ();
		// With play false the intro stays up, which lets a test check what the HUD does before
		// play.
		if (play) {
			EngineHost.Click (round.playButton);
		}
		return round;
	}

	// ---- 24. Helicopter

	class Chopper
	{
		public Helicopter heli;
		public Rigidbody rb;
		public Collider fire;
		public AudioSource fireSound;
		public Transform sledge;
	}

	// The helicopter parts of the example's chopper on a bare body in the air.
	static Chopper BuildChopper ()
	{
		Chopper c = new Chopper ();
		EngineHost.Build (() => {
			GameObject root = Obj ("Helicopter");
			// The body starts 10 m up with nothing below, so the wheels and sledge hang free.
			root.transform.position = new Vector3 (0f, 10f, 0f);
			c.rb = root.Add<Rigidbody> ();
			c.heli = Vehicles.Chopper (root);
			// The fire trigger and its sound live on the object holding SendBreakeMenssage; the
			// sledge transform comes from ChopperSledge.
			SendBreakeMenssage breaker = root.GetComponentInChildren<SendBreakeMenssage> ();
			c.fire = breaker.GetComponent<Collider> ();
			c.fireSound = breaker.audSource;
			c.sledge = root.GetComponentInChildren<ChopperSledge> ().sledge;
		});
		return c;
	}

	[Fact]
	public void HelicopterFliesAndBreaksWhenTheEngineFireIsHit ()
	{
		Chopper c = BuildChopper ();
		// Six seconds is past the time the power needs to reach 1. The next test reads about 0.5
		// at 2.5 s, which fits a rise of about 0.2 per second to full power near 5 s.
		EngineHost.RunSeconds (6f);
		Assert.InRange (c.heli.engineConfiguration.enginePower, 0.999f, 1.001f);
		Assert.NotEqual (Quaternion.identity, c.heli.mainRotor.localRotation);
		Assert.NotEqual (Quaternion.identity, c.heli.tailRotor.localRotation);
		Assert.True (c.heli.audSource.isPlaying);
		// Volume and pitch follow the engine power exactly.
		Assert.Equal (c.heli.engineConfiguration.enginePower, c.heli.audSource.volume);
		Assert.Equal (c.heli.engineConfiguration.enginePower, c.heli.audSource.pitch);

		// The sledge hangs at full suspension reach below the wheel (nothing under it) and the
		// wheels are braked.
		Assert.Equal (9.3f, c.sledge.position.y, 3);
		foreach (WheelCollider w in c.heli.GetComponentsInChildren<WheelCollider> ()) {
			Assert.Equal (100f, w.brakeTorque);
		}

		// Pitch forward tilts the nose down; turning right turns the heading.
		EngineHost.SetAxis ("Pitch", 1f);
		EngineHost.SetAxis ("Horizontal", 1f);
		// After ten frames of input, a euler x between 1 and 89 is a nose-down pitch, and a y
		// between 1 and 90 is a turn to the right.
		EngineHost.RunFrames (10);
		EngineHost.SetAxis ("Pitch", 0f);
		EngineHost.SetAxis ("Horizontal", 0f);
		Assert.InRange (c.heli.transform.eulerAngles.x, 1f, 89f);
		Assert.InRange (c.heli.transform.eulerAngles.y, 1f, 90f);

		// A bullet in the engine fire breaks the helicopter.
		Assert.False (c.fireSound.isPlaying);
		GameObject bullet = Obj ("Bullet");
		// The bullet is a bare object with a sphere collider. The trigger contact alone breaks the
		// helicopter within one frame: engine off, power 0, fire sound on and engine sound off.
		EngineHost.Trigger (c.fire, bullet.Add<SphereCollider> ());
		EngineHost.Frame ();
		Assert.False (c.heli.engineConfiguration.engineOn);
		Assert.Equal (0f, c.heli.engineConfiguration.enginePower);
		Assert.True (c.fireSound.isPlaying);
		Assert.False (c.heli.audSource.isPlaying);
	}

	[Fact]
	public void HelicopterPowerKeepsItsLimitsAndFixedUpdateStabilises ()
	{
		Chopper c = BuildChopper ();
		// engine is held across the runs below and its fields are read after each, so it refers to
		// the configuration the helicopter updates.
		Helicopter.EngineConfiguration engine = c.heli.engineConfiguration;
		EngineHost.RunSeconds (2.5f);
		// The range allows for frame steps around the expected 0.5.
		Assert.InRange (engine.enginePower, 0.45f, 0.55f);
		EngineHost.RunSeconds (10f);
		// Without throttle the power settles at exactly 1.
		Assert.Equal (1f, engine.enginePower);

		// Throttle up climbs to 1.25 and no further; the climb is capped at maxUpVelocity.
		EngineHost.SetAxis ("Vertical", 1f);
		EngineHost.RunSeconds (2f);
		Assert.Equal (1.25f, engine.enginePower);
		// At full throttle the climb levels at 3 m/s on y.
		Assert.Equal (3f, c.rb.velocity.y, 3);
		// Released, back to 1; throttle down sinks to 0.8 and holds there.
		EngineHost.SetAxis ("Vertical", 0f);
		EngineHost.RunSeconds (2f);
		Assert.Equal (1f, engine.enginePower);
		EngineHost.SetAxis ("Vertical", -1f);
		EngineHost.RunSeconds (2f);
		Assert.Equal (0.8f, engine.enginePower);
		EngineHost.SetAxis ("Vertical", 0f);

		// The horizontal speed is capped at maxVelocity, and a fall is slowed.
		c.rb.velocity = new Vector3 (50f, -5f, -50f);
		EngineHost.Frame ();
		// x and z are each clamped to 30; a cap on the horizontal length would give about 21.2 on
		// each.
		Assert.Equal (30f, c.rb.velocity.x, 3);
		Assert.Equal (-30f, c.rb.velocity.z, 3);
		// A fall of 5 m/s is slowed within one frame to between 4.5 and 4.9.
		Assert.InRange (c.rb.velocity.y, -4.9f, -4.5f);

		// Off, the power runs down to 0 and nothing holds the helicopter up.
		engine.engineOn = false;
		// With the engine off, 8.5 s runs the power down from 0.8 to 0 and the engine sound stops.
		EngineHost.RunSeconds (8.5f);
		Assert.Equal (0f, engine.enginePower);
		Assert.False (c.heli.audSource.isPlaying);
		c.rb.velocity = new Vector3 (50f, -5f, 0f);
		EngineHost.Frame ();
		// Exact equality means that frame left the velocity untouched, the caps included.
		Assert.Equal (new Vector3 (50f, -5f, 0f), c.rb.velocity);
	}

	// ---- 26. Cameras

	static CamSwitchSettings Preset (CamSwitchSettings.Mode mode, float distance, float height, string tag)
	{
		CamSwitchSettings p = new CamSwitchSettings ();
		p.camMode = mode;
		p.camDistance = distance;
		p.camHeight = height;
		// Only the perspective preset gets a view height ratio (0.5) and velocity following.
		p.viewHeightRatio = mode == CamSwitchSettings.Mode.Perspective ? 0.5f : 0f;
		p.targetTag = tag;
		p.followVelocity = mode == CamSwitchSettings.Mode.Perspective;
		// velocityDamping is half the distance: 6 gives 3 and 30 gives 15, the values checked
		// below.
		p.velocityDamping = distance / 2f;
		return p;
	}

	[Fact]
	public void CameraSwitchAppliesItsPresetsToTheVehicleCameraAndWraps ()
	{
		CameraSwitch cs = null;
		GameObject overview = null;
		GameplayScenes.Round round = Round (SceneList.VoxelArena, r => {
			// An object under the first level, tagged CamTargetCOM, gives the orthographic preset
			// its target.
			overview = Obj ("Overview", r.levels[0].transform);
			overview.tag = "CamTargetCOM";
			cs = r.vehicleCamera.gameObject.Add<CameraSwitch> ();
			cs.persCamera = Obj ("Perspective Camera", cs.transform);
			cs.persCamera.Add<Camera> ();
			cs.orthCamera = Obj ("Orthographic Camera", cs.transform);
			cs.orthCamera.Add<Camera> ();
			// Ortographic is spelled as the enum declares it.
			cs.camSettings = new CamSwitchSettings[] {
				Preset (CamSwitchSettings.Mode.Perspective, 6f, 2f, "Player"),
				Preset (CamSwitchSettings.Mode.Ortographic, 30f, 20f, "CamTargetCOM"),
			};
		});
		CameraSmoothFollowSettings follow = round.vehicleCamera.smoothFollowSettings;
		EngineHost.RunSeconds (0.3f);
		// At 0.3 s the follow distance is still 8, not the first preset's 6; by 0.6 s the preset
		// has been applied.
		Assert.Equal (8f, follow.distance);

		EngineHost.RunSeconds (0.3f);
		Assert.Equal (new float[] { 6f, 2f, 0.5f, 3f }, new float[] { follow.distance, follow.height, follow.viewHeightRatio, follow.velocityDamping });
		Assert.True (follow.followVelocity);
		Assert.True (cs.persCamera.activeSelf);
		Assert.False (cs.orthCamera.activeSelf);
		Assert.Same (round.gameManager.playerObject.transform, round.vehicleCamera.target);

		// NextCamera applies the next preset at once, with no frame between: settings, active
		// camera and the target found by tag.
		cs.NextCamera ();
		Assert.Equal (new float[] { 30f, 20f, 0f, 15f }, new float[] { follow.distance, follow.height, follow.viewHeightRatio, follow.velocityDamping });
		Assert.False (follow.followVelocity);
		Assert.False (cs.persCamera.activeSelf);
		Assert.True (cs.orthCamera.activeSelf);
		Assert.Same (overview.transform, round.vehicleCamera.target);

		cs.NextCamera ();
		// Past the last preset the index wraps to 0.
		Assert.Equal (0, cs.camSettingIndex);
		Assert.Equal (6f, follow.distance);
		Assert.True (cs.persCamera.activeSelf);
		Assert.Same (round.gameManager.playerObject.transform, round.vehicleCamera.target);
	}

	static NextCamPosition CamPositions (Transform parent, string name, params float[] distances)
	{
		// Each call adds one NextCamPosition whose presets each hold a single distance and a
		// height of a quarter of it: 4, 8 and 12 give heights 1, 2 and 3.
		NextCamPosition ncp = Obj (name, parent).Add<NextCamPosition> ();
		ncp.camPos = new CamPositions[distances.Length];
		for (int i = 0; i < distances.Length; i++) {
			ncp.camPos[i] = new CamPositions ();
			ncp.camPos[i].camDistance = new float[] { distances[i] };
			ncp.camPos[i].camHeight = new float[] { distances[i] / 4f };
		}
		return ncp;
	}

	[Theory]
	[InlineData ("No", 0f, 0f)]
	[InlineData ("Yes", 8f, 6f)]
	public void CamPositionStartsAtTheSavedIndexAndSavesEachChange (string special, float farther, float higher)
	{
		string key = Vehicles.PrefsPrefix + "_camPosIndex";
		// A saved index of 2 picks the third Car preset, distance 12 and height 3.
		PlayerPrefs.SetInt (key, 2);
		// "Yes" adds 8 to the distance and 6 to the height and sets the view height ratio to 0;
		// "No" adds nothing and leaves the ratio at 0.5.
		PlayerPrefs.SetString (Vehicles.PrefsPrefix + "isSpecial", special);
		VehicleCameraController cam = null;
		CamConfigSwitch config = null;
		NextCamPosition tank = null;
		EngineHost.Build (() => {
			Vehicles.CreatePlayersList ();
			cam = Obj ("Main Camera").Add<VehicleCameraController> ();
			config = Obj ("Cam Config").Add<CamConfigSwitch> ();
			CamPositions (config.transform, "Car", 4f, 8f, 12f).playerCam = cam;
			tank = CamPositions (config.transform, "Tank", 20f, 40f);
			tank.playerCam = cam;
			// Tank starts inactive, and the config settles on Car.
			tank.gameObject.SetActive (false);
		});
		EngineHost.Frame ();
		Assert.Equal ("Car", config.ncp.name);
		CameraSmoothFollowSettings follow = cam.smoothFollowSettings;
		Assert.Equal (12f + farther, follow.distance);
		Assert.Equal (3f + higher, follow.height);
		Assert.Equal (special == "Yes" ? 0f : 0.5f, follow.viewHeightRatio);

		// The last preset wraps to the first; each change is saved.
		config.ChangeCamPosition ();
		// From index 2 the change wraps to 0: distance 4 plus any special offset, height 1, and 0
		// saved.
		Assert.Equal (4f + farther, follow.distance);
		Assert.Equal (1f + higher, follow.height);
		Assert.Equal (0, PlayerPrefs.GetInt (key));
		config.ChangeCamPosition ();
		Assert.Equal (8f + farther, follow.distance);
		Assert.Equal (1, PlayerPrefs.GetInt (key));
	}

	[Fact]
	public void CameraFollowersTrackTheirTargets ()
	{
		Transform car = null, com = null, blob = null, cam = null, billboard = null, nameTag = null;
		OrbitCamera orbit = null;
		SmootherFollow follow = null;
		EngineHost.Build (() => {
			GameObject camera = Obj ("Main Camera");
			camera.tag = "MainCamera";
			camera.Add<Camera> ();
			cam = camera.transform;
			cam.position = new Vector3 (0f, 10f, -10f);
			cam.rotation = Quaternion.Euler (30f, 15f, 0f);

			car = Obj ("Car").transform;
			car.tag = "Player";
			com = Obj ("CoM", car).transform;
			com.localPosition = new Vector3 (0f, 0.6f, 0f);
			car.gameObject.Add<VehicleController> ().centerOfMass = com;
			blob = Obj ("BlobShadow", car).transform;
			blob.localPosition = new Vector3 (0f, 0.1f, 0f);
			car.gameObject.Add<BlobFollow> ();

			billboard = Obj ("Health Bar", car).transform;
			billboard.gameObject.Add<Billboard> ();
			nameTag = Obj ("Name Tag", car).transform;
			nameTag.gameObject.Add<AINameTag> ().cam = cam;

			orbit = Obj ("Orbit Camera").Add<OrbitCamera> ();
			orbit.target = car;
			follow = Obj ("Follow Camera").Add<SmootherFollow> ();
			follow.target = car;
			follow.distance = 6f;
		});
		EngineHost.Frame ();
		// The car moves and turns only after the first frame, so each follower must catch up
		// within the next second.
		car.position = new Vector3 (20f, 3f, 5f);
		car.rotation = Quaternion.Euler (15f, 90f, 0f);
		EngineHost.RunSeconds (1f);

		// The blob shadow stays under the car, 0.5 below its centre of mass, turned to its yaw only.
		Assert.Null (blob.parent);
		// The shadow is unparented, so it follows by position, not by hierarchy. com.position.y is
		// used because the car's 15 degree pitch puts the centre of mass at 3 + 0.6 cos 15, about
		// 3.58, not 3.6.
		Assert.Equal (new Vector3 (20f, com.position.y - 0.5f, 5f), blob.position);
		Assert.Equal (90f, blob.eulerAngles.y, 2);
		Assert.Equal (0f, blob.eulerAngles.x, 2);
		// The health bar faces as the camera does; the name tag looks at the camera.
		Assert.True (Quaternion.Angle (cam.rotation, billboard.rotation) < 0.1f);
		Assert.True (Vector3.Dot (nameTag.forward, (cam.position - nameTag.position).normalized) > 0.9999f);
		// The orbit camera keeps its distance, turning at its speed round the car; the follow
		// camera keeps within its drift range of its view point and looks at the car.
		Assert.Equal (orbit.distance, Vector3.Distance (orbit.transform.position, car.position), 3);
		// The yaw equals xSpeed times total time, a steady turn from 0. The comparison holds only
		// while that product stays under 360, since eulerAngles wraps there.
		Assert.Equal (orbit.xSpeed * Time.time, orbit.transform.eulerAngles.y, 2);
		// The view point is 6 m behind the car along the follow camera's angleX and angleY; the
		// extra 0.001 covers float error at the edge of maxDriftRange.
		Vector3 wanted = car.position + Quaternion.Euler (follow.angleX, follow.angleY, 0f) * new Vector3 (0f, 0f, -6f);
		Assert.InRange (Vector3.Distance (follow.transform.position, wanted), 0f, follow.maxDriftRange + 0.001f);
	}

	[Fact]
	public void ShakesRunForTheirTimeAndFieldOfViewPresetsWrap ()
	{
		CameraPerlinShake shake = null;
		CamSwitchTank tank = null;
		EngineHost.Build (() => {
			Transform rig = Obj ("Camera Rig").transform;
			shake = Obj ("Shake Camera", rig).Add<CameraPerlinShake> ();
			Camera camera = Obj ("Tank Camera").Add<Camera> ();
			tank = camera.gameObject.Add<CamSwitchTank> ();
			tank.mainCamera = camera;
			// Three presets have fields of view 40, 50 and 60; index 1 picks 50.
			tank.camSettings = new TankCamSettings[] { new TankCamSettings (), new TankCamSettings (), new TankCamSettings () };
			for (int i = 0; i < 3; i++) {
				tank.camSettings[i].fieldOfView = 40 + 10 * i;
			}
			tank.camSettingIndex = 1;
		});
		EngineHost.Frame ();
		// A rest position of (0, 0, 1) is set after the first frame.
		shake.transform.localPosition = Vector3.forward;
		shake.ShakeBaby (0.5f);
		EngineHost.RunSeconds (0.3f);
		// A shake started by ShakeBaby(0.5) is still running at 0.3 s and has ended by 0.6 s.
		Assert.True (shake.isShaking);
		// Within magnitude / 2 around the rest position, which keeps its depth.
		Vector3 offset = shake.transform.localPosition;
		Assert.NotEqual (Vector3.forward, offset);
		// x and y stay within 1, while z keeps the rest depth exactly.
		Assert.True (Mathf.Abs (offset.x) <= 1f && Mathf.Abs (offset.y) <= 1f && offset.z == 1f);
		EngineHost.RunSeconds (0.3f);
		Assert.False (shake.isShaking);
		shake.Enable ();
		Assert.True (shake.isShaking);
		shake.Disable ();
		Assert.False (shake.isShaking);
		// Disable puts the local position at zero, not back at the rest position (0, 0, 1).
		Assert.Equal (Vector3.zero, shake.transform.localPosition);

		Assert.Equal (50f, tank.mainCamera.fieldOfView);
		tank.NextCamera ();
		// Each NextCamera applies the next field of view at once; past 60 it wraps to 40.
		Assert.Equal (60f, tank.mainCamera.fieldOfView);
		tank.NextCamera ();
		Assert.Equal (40f, tank.mainCamera.fieldOfView);
	}

	// ---- 27. HUD and effects

	[Fact]
	public void NitroButtonBoostsThePlayerAndTheBoostMeterFollows ()
	{
		// Play is tapped inside Round, and a second passes before the checks.
		GameplayScenes.Round round = Round (SceneList.VoxelArena, GameplayScenes.VoxelArena);
		EngineHost.RunSeconds (1f);
		PlayerHandler player = round.gameManager.playerObject.GetComponent<PlayerHandler> ();
		Slider meter = Object.FindObjectOfType<BoostMeter> ().GetComponent<Slider> ();
		Image fill = meter.fillRect.GetComponent<Image> ();
		Assert.Equal (100f, meter.maxValue);
		Assert.Equal (100f, meter.value);
		Assert.Equal (Color.cyan, fill.color);

		// Click returns true here; in the shoot test it returns false while the button cools down.
		Assert.True (EngineHost.Click (Object.FindObjectOfType<NitroUp> ().GetComponent<Button> ()));
		EngineHost.Frame ();
		// The nitro halves the boost from 100 to 50, and the velocity becomes exactly forward
		// times boostVelocity.
		Assert.Equal (50f, player.currentBoost);
		Assert.Equal (player.transform.forward * player.boostVelocity, player.GetComponent<Rigidbody> ().velocity);
		// 50 is not above the threshold, so the fill turns grey.
		Assert.Equal (50f, meter.value);
		Assert.Equal (Color.gray, fill.color);
	}

	[Fact]
	public void BoostMeterGreysAt50AndBelowAndNitroWaitsForPlay ()
	{
		GameplayScenes.Round round = Round (SceneList.VoxelArena, GameplayScenes.VoxelArena, false);
		EngineHost.RunSeconds (1f);
		PlayerHandler player = round.gameManager.playerObject.GetComponent<PlayerHandler> ();
		Slider meter = Object.FindObjectOfType<BoostMeter> ().GetComponent<Slider> ();
		Image fill = meter.fillRect.GetComponent<Image> ();

		// Before play the nitro does nothing and the meter stands still.
		player.currentBoost = 80f;
		// Before play the click changes nothing, and the meter keeps 100 rather than following the
		// boost of 80.
		EngineHost.Click (Object.FindObjectOfType<NitroUp> ().GetComponent<Button> ());
		EngineHost.Frame ();
		Assert.Equal (80f, player.currentBoost);
		Assert.Equal (100f, meter.value);

		EngineHost.Click (round.playButton);
		// 50.5 and 51 show cyan, 50 and 20 grey: the threshold is strictly above 50, and the last
		// value shows the colour comes back.
		foreach (float boost in new float[] { 50.5f, 50f, 20f, 51f }) {
			player.currentBoost = boost;
			EngineHost.Frame ();
			Assert.Equal (boost, meter.value);
			Assert.Equal (boost > 50f ? Color.cyan : Color.gray, fill.color);
		}
	}

	[Fact]
	public void ShootButtonCoolsDownForTimerLimit ()
	{
		Button fire = null;
		ShootUITimeout timeout = null;
		EngineHost.Build (() => {
			GameObject go = Obj ("Fire Button");
			go.Add<Image> ();
			fire = go.Add<Button> ();
			timeout = go.Add<ShootUITimeout> ();
			timeout.timerLimit = 1.5f;
			// Cooldown is the click listener, so each accepted click starts the cool-down.
			fire.onClick.AddListener (timeout.Cooldown);
		});
		EngineHost.Frame ();
		Assert.True (EngineHost.Click (fire));
		EngineHost.RunSeconds (1.4f);
		// At 1.4 s, inside the 1.5 s limit, the click is refused; the asserted alpha range
		// brackets the 1.4 s that have run.
		Assert.False (EngineHost.Click (fire));
		Assert.True (timeout.isCooling);
		Assert.InRange (fire.GetComponent<Image> ().color.a, 1.3f, 1.5f);
		EngineHost.RunSeconds (0.2f);
		// At 1.6 s the limit has passed: cooling stops, the timer is back to 0, and a click goes
		// through again.
		Assert.False (timeout.isCooling);
		Assert.Equal (0f, timeout.timer);
		Assert.True (EngineHost.Click (fire));
	}

	[Fact]
	public void HudWidgetsCountDownBlinkAndSwitch ()
	{
		RoomConnectionUI room = null;
		SloMoCamUI sloMo = null;
		GearBoxUI gear = null;
		Sprite forward = new Sprite (), backward = new Sprite ();
		GameObject explosion = null;
		EngineHost.Build (() => {
			room = Obj ("Room Connection").Add<RoomConnectionUI> ();
			room.backButton = Obj ("Back", room.transform);
			room.retryButton = Obj ("Retry", room.transform);
			room.counterLabel = Obj ("Counter", room.transform).Add<Text> ();
			sloMo = Obj ("SloMo Camera").Add<SloMoCamUI> ();
			sloMo.bgImg = Obj ("SloMo Background");
			sloMo.textLabel = Obj ("SloMo Text");
			gear = Obj ("GearBox").Add<GearBoxUI> ();
			gear.gearboxButton = Obj ("Gear Button");
			gear.gearboxButton.Add<Image> ().sprite = forward;
			gear.backwardSprite = backward;
			explosion = Obj ("Explosion");
			// Only the Sparks child carries AutoDestroy, with a 2 s time.
			Obj ("Sparks", explosion.transform).Add<AutoDestroy> ().destroyTime = 2f;
		});
		EngineHost.RunSeconds (0.4f);
		// At 0.4 s both slow-motion parts are hidden; at 0.7 s the background shows.
		Assert.False (sloMo.bgImg.activeSelf);
		Assert.False (sloMo.textLabel.activeSelf);
		EngineHost.RunSeconds (0.3f);
		Assert.True (sloMo.bgImg.activeSelf);
		// After the slow-motion object is deactivated and 0.3 s more pass, the background is
		// hidden.
		sloMo.gameObject.SetActive (false);
		EngineHost.RunSeconds (0.3f);
		Assert.False (sloMo.bgImg.activeSelf);

		// Each ChangeDirection flips the sprite after a frame: backward, then forward again.
		gear.ChangeDirection ();
		EngineHost.Frame ();
		Assert.Same (backward, gear.gearboxButton.GetComponent<Image> ().sprite);
		gear.ChangeDirection ();
		EngineHost.Frame ();
		Assert.Same (forward, gear.gearboxButton.GetComponent<Image> ().sprite);

		// About 1 s in, the counter reads 9.0 and the back button is hidden.
		Assert.Equal ("9.0", room.counterLabel.text);
		Assert.False (room.backButton.activeSelf);
		EngineHost.RunSeconds (1.1f);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the whole
		// explosion, the parent of Sparks, is gone after about 2.1 s.
		Assert.True (explosion == null);
		EngineHost.RunSeconds (8f);
		// About 10.1 s in, the counter has stopped at 0.0 and both buttons show.
		Assert.Equal ("0.0", room.counterLabel.text);
		Assert.True (room.backButton.activeSelf && room.retryButton.activeSelf);
		// ResetTime hides both buttons at once, without a frame.
		room.ResetTime ();
		Assert.False (room.backButton.activeSelf || room.retryButton.activeSelf);
	}
}
