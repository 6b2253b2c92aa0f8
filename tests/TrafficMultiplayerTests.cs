/*
 * Exercises the waypoint traffic, the ring sorting and the online multiplayer pieces inside built
 * rounds. Traffic builds a free-ride round with a WaypointManager, a four-point square circuit and
 * two cars made by Car. The tests then advance time and fire trigger contacts to see registration,
 * waypoint following and stopping, and Moves checks whether a car moved over an interval.
 * TimeTrial adds checkpoints to each level and an MP_GameManager beside GPGSActions. The menu test
 * and the quit test both use TimeTrial; the menu test calls GPGSActions' private event handlers by
 * reflection to stand in for the service.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameplayScenes;

public class TrafficMultiplayerTests
{
	public TrafficMultiplayerTests ()
	{
		// xUnit makes a new instance for each test, so every test starts from this reset.
		EngineHost.Reset ();
	}

	// ---- 28. Traffic and pickups

	// A traffic car as its prefab holds it: the waypoint driver on a body tagged WaypointCar, the
	// stopper's trigger in front and the beep.
	static s_Waypoints Car (Transform parent, Vector3 position, Transform[] waypoints)
	{
		GameObject car = Obj ("Traffic Car", parent);
		car.tag = "WaypointCar";
		car.transform.position = position;
		// The body's collider is what another car's stopper meets, as in the car-ahead check.
		car.Add<BoxCollider> ();
		s_Waypoints driver = car.Add<s_Waypoints> ();
		driver.waypoints = waypoints;
		GameObject stopper = Obj ("Stopper", car.transform);
		// The stop tests fire their trigger contacts on this collider.
		stopper.Add<BoxCollider> ().isTrigger = true;
		stopper.Add<S_WaypointStopper> ();
		// playOnAwake is off, so the beep is silent until a stop plays it.
		Obj ("BeepBeepSound", car.transform).Add<AudioSource> ().playOnAwake = false;
		return driver;
	}

	// The free-ride round with WaypointManager, the cars under TrafficParent and a square circuit
	// of waypoints 20 apart, ahead of the first car.
	static s_Waypoints[] Traffic (string firstTag = "Waypoint")
	{
		s_Waypoints[] cars = new s_Waypoints[2];
		HelicopterCameraHudTests.Round (SceneList.FreeRide, r => {
			Obj ("WaypointManager").Add<WaypointManager> ();
			Transform circuit = Obj ("Waypoints").transform;
			// The corners are 20 apart: car 0 at the origin heads first for (0, 0, 20).
			Vector3[] corners = { new Vector3 (0f, 0f, 20f), new Vector3 (20f, 0f, 20f), new Vector3 (20f, 0f, 0f), new Vector3 (0f, 0f, 0f) };
			Transform[] points = new Transform[corners.Length];
			for (int i = 0; i < corners.Length; i++) {
				points[i] = Obj ("Waypoint " + i, circuit).transform;
				points[i].position = corners[i];
				// Only point 0 takes firstTag, so passing "Untagged" makes the first point one the
				// cars must not take.
				points[i].tag = i == 0 ? firstTag : "Waypoint";
			}
			Transform parent = Obj ("TrafficParent").transform;
			cars[0] = Car (parent, Vector3.zero, points);
			cars[1] = Car (parent, new Vector3 (20f, 0f, 0f), points);
			// Car 1 starts at (20, 0, 0) aiming at point 3, the origin, so its next pick wraps to
			// index 0.
			cars[1].WPindexPointer = 3;
		});
		return cars;
	}

	[Fact]
	public void TrafficIsRegisteredAndDrivenRoundTheWaypoints ()
	{
		s_Waypoints[] cars = Traffic ();
		// At 0.9 s no registration has happened yet, so car 0 is still at the origin.
		EngineHost.RunSeconds (0.9f);
		Assert.Equal (Vector3.zero, cars[0].transform.position);

		// Registered after a second, the cars drive towards their waypoints and take the next one.
		EngineHost.RunSeconds (3f);
		// Car 0 has reached point 0 (z ≈ 20) and now aims at point 1, turning right with a yaw of
		// 10–90°. Car 1 has passed point 3 and wrapped to 0.
		Assert.Equal (1, cars[0].WPindexPointer);
		Assert.Equal (0, cars[1].WPindexPointer);
		Assert.InRange (cars[0].transform.position.z, 17f, 23f);
		Assert.InRange (cars[0].transform.eulerAngles.y, 10f, 90f);

		// A car added under TrafficParent is driven from the next registration, 5 s later.
		s_Waypoints late = Car (GameObject.Find ("TrafficParent").transform, new Vector3 (0f, 0f, -20f), cars[0].waypoints);
		// The car was added at 3.9 s. It is still in place at 5.4 s and has moved by 6.4 s, which
		// fits registrations at 1 s and 6 s.
		EngineHost.RunSeconds (1.5f);
		Assert.Equal (new Vector3 (0f, 0f, -20f), late.transform.position);
		EngineHost.RunSeconds (1f);
		Assert.NotEqual (new Vector3 (0f, 0f, -20f), late.transform.position);
	}

	static void Moves (s_Waypoints car, float seconds, bool moving)
	{
		Vector3 before = car.transform.position;
		EngineHost.RunSeconds (seconds);
		// Positions are compared exactly, so any change at all counts as moving.
		Assert.Equal (moving, car.transform.position != before);
	}

	[Fact]
	public void CarsTakeOnlyTaggedWaypointsAndStopForCarsChassisAndSemaphores ()
	{
		s_Waypoints[] cars = Traffic ("Untagged");
		EngineHost.RunSeconds (5f);
		// With point 0 untagged, car 0 stays on index 0 and car 1 wraps from 3 to 0; neither goes
		// past it.
		Assert.Equal (0, cars[0].WPindexPointer);
		Assert.Equal (0, cars[1].WPindexPointer);

		s_Waypoints car = cars[1];
		Collider stopper = car.GetComponentInChildren<S_WaypointStopper> ().GetComponent<Collider> ();
		AudioSource beep = car.transform.Find ("BeepBeepSound").GetComponent<AudioSource> ();
		Collider chassis = GameObject.FindGameObjectWithTag ("Player").transform.Find ("Chasis").GetComponent<Collider> ();
		// Makes a box collider carrying the given tag, standing in for a signal or crossroads
		// trigger.
		System.Func<string, Collider> tagged = tag => {
			GameObject go = Obj (tag);
			go.tag = tag;
			return go.Add<BoxCollider> ();
		};

		// The player's chassis ahead: a beep, a stop until 3 s after the last contact.
		EngineHost.Trigger (stopper, chassis);
		Assert.True (beep.isPlaying);
		for (int i = 0; i < 50; i++) {
			EngineHost.TriggerStay (stopper, chassis);
			EngineHost.Frame ();
		}
		// After 50 frames of contact the car stays still for 2.9 s and moves by 3.1 s, so the 3 s
		// wait counts from the last contact.
		Moves (car, 2.9f, false);
		Moves (car, 0.2f, true);

		// Another car ahead: a stop for 5 s, then on at that car's speed limit.
		cars[0].speedLimit = 4f;
		EngineHost.TriggerStay (stopper, cars[0].GetComponent<Collider> ());
		Moves (car, 4.9f, false);
		Moves (car, 0.2f, true);
		// The stopped car takes on car 0's speed limit of 4.
		Assert.Equal (4f, car.speedLimit);

		// A red light holds it until the green; inside a crossroads the red is ignored for 6 s.
		EngineHost.TriggerStay (stopper, tagged ("SemaphoreColliderSTOP"));
		// A red light holds the car for 10 s; GO releases it within 0.1 s. After CrossRoadTrigger,
		// a new red does not stop it.
		Moves (car, 10f, false);
		EngineHost.TriggerStay (stopper, tagged ("SemaphoreColliderGO"));
		Moves (car, 0.1f, true);
		EngineHost.Trigger (stopper, tagged ("CrossRoadTrigger"));
		EngineHost.TriggerStay (stopper, tagged ("SemaphoreColliderSTOP"));
		Moves (car, 0.1f, true);
	}

	[Fact]
	public void PassableRingsSortAndTagTheirRings ()
	{
		PassableRings rings = null;
		EngineHost.Build (() => {
			rings = Obj ("Rings").Add<PassableRings> ();
			foreach (string name in new[] { "Ring Small Name", "Ring Big Name", "Ring Small Name", "Ring Medium Name", "Post" }) {
				Obj (name, rings.transform);
			}
			rings.transform.GetChild (1).gameObject.Add<MeshRenderer> ();
		});
		EngineHost.Frame ();
		// Names decide the lists: one Big, one Medium and two Small rings. All five children go
		// into ringObjects and ringRenderers, and child order is kept, so the second Small ring is
		// child 2.
		Assert.Equal (new[] { 1, 1, 2, 5, 5 }, new[] { rings.ringsBig.Count, rings.ringsMedium.Count, rings.ringsSmall.Count, rings.ringObjects.Count, rings.ringRenderers.Count });
		Assert.Same (rings.transform.GetChild (2), rings.ringsSmall[1]);
		Assert.NotNull (rings.ringRenderers[1]);
		// Only child 1 was given a MeshRenderer, so the other entries are null.
		Assert.Null (rings.ringRenderers[0]);
		// Only ring-named children get the Ring tag; Post stays Untagged.
		Assert.Equal (new[] { "Ring", "Ring", "Ring", "Ring", "Untagged" }, rings.ringObjects.ConvertAll (t => t.tag).ToArray ());
	}

	// ---- 29. Multiplayer screens

	// The time-trial round: MP_GameManager beside GPGSActions, a CheckpointManager on each level.
	static void TimeTrial (GameplayScenes.Round r)
	{
		foreach (GameObject level in r.levels) {
			CheckpointManager cm = level.Add<CheckpointManager> ();
			cm.LevelCheckpoints = Obj ("Checkpoints", level.transform).transform;
			for (int i = 1; i <= 3; i++) {
				// Three checkpoints per level, each with a mesh child, which gives the
				// totalCheckPoints of 3 checked later.
				Obj ("Checkpoint Mesh", Obj ("Checkpoint " + i, cm.LevelCheckpoints).transform).Add<MeshRenderer> ();
			}
		}
		// Requires a GPGSActions in the round; if FindObjectOfType finds none, this line throws.
		MP_GameManager mp = Object.FindObjectOfType<GPGSActions> ().gameObject.Add<MP_GameManager> ();
		mp.opponentEndLabel = Obj ("Opponent Finished", r.hud);
	}

	[Fact]
	public void OnlineMenuReachesTheServiceAndTheMultiplayerRoundFindsItsPlayer ()
	{
		EngineHost.RegisterScenes (SceneList.BuildList ());
		EngineHost.RegisterScene (SceneList.MainMenu, MainMenuScene.Build);
		GameplayScenes.Round round = null;
		EngineHost.RegisterScene (SceneList.TimeTrial, () => round = GameplayScenes.BuildRound (TimeTrial));
		EngineHost.LoadScene (0);
		EngineHost.RunSeconds (1f);

		// Console error output is captured during the clicks and restored in finally; the
		// empty-string check shows the menu path to the service wrote no error.
		TextWriter errors = System.Console.Error;
		StringWriter logged = new StringWriter ();
		System.Console.SetError (logged);
		try {
			foreach (string name in new[] { "Online", "Leaderboard", "Endless Leaderboard", "Multiplayer" }) {
				Assert.True (EngineHost.Click (MainMenuScene.FindButton (name)), name);
				EngineHost.Frame ();
			}
		} finally {
			System.Console.SetError (errors);
		}
		Assert.Equal ("", logged.ToString ());
		Assert.Equal ("Level 1", PlayerPrefs.GetString (Vehicles.PrefsPrefix + "SelectedLevelGameObjectName"));

		// The service's waiting room completes: the multiplayer round loads.
		GPGSActions gpgs = GPGSActions.I;
		// Calls the private waiting-room handler with success true; the next frame shows the
		// TimeTrial scene active.
		typeof (GPGSActions).GetMethod ("onWaitingRoomCompletedEvent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (gpgs, new object[] { true });
		EngineHost.Frame ();
		Assert.Equal (SceneList.TimeTrial, SceneManager.GetActiveScene ().name);
		// After one more frame, MP_GameManager holds the player car, its transform and body, and
		// level 0's checkpoint manager.
		EngineHost.Frame ();
		MP_GameManager mp = Object.FindObjectOfType<MP_GameManager> ();
		Assert.Same (round.gameManager.playerObject, mp.playerCar);
		Assert.Same (mp.playerCar.transform, mp.playerTransform);
		Assert.Same (mp.playerCar.GetComponent<Rigidbody> (), mp.playerRigid);
		Assert.Same (round.levels[0].GetComponent<CheckpointManager> (), mp.cm);
		Assert.Equal (3, mp.cm.totalCheckPoints);
		Assert.False (mp.opponentEndLabel.activeSelf);

		// The other player quits.
		gpgs = GPGSActions.I;
		// A "PlayerQuit" message from p2, sent as UTF-8 bytes, sets the last message, the
		// game-over flag and the disconnect quit.
		typeof (GPGSActions).GetMethod ("onRealTimeMessageReceivedEvent", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke (gpgs, new object[] { "p2", System.Text.Encoding.UTF8.GetBytes ("PlayerQuit") });
		EngineHost.Frame ();
		Assert.Equal ("PlayerQuit", gpgs._lastReceivedMessage);
		Assert.True (gpgs._isGameOver);
		Assert.True (mp.disconnectQuit);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void QuittingTheMatchEndsTheRoundAsFail (bool banner)
	{
		GameplayScenes.Round round = HelicopterCameraHudTests.Round (SceneList.TimeTrial, TimeTrial);
		EngineHost.RunSeconds (1f);
		// With banner set, the quit goes through the pause menu's Quit button, which leaves the
		// banner ad shown; otherwise QuitMatchNoAdSwitch is called, and the banner is not shown.
		if (banner) {
			EngineHost.Click (round.pauseButton);
			EngineHost.Frame ();
			Assert.True (EngineHost.Click (round.quitButton));
		} else {
			GPGSActions.I.QuitMatchNoAdSwitch ();
		}
		// Either path leaves the time scale at 1 and the round out of play. Five seconds later,
		// level 1 has one recorded loss and the game-over screen replaces the HUD.
		Assert.Equal (1f, Time.timeScale);
		Assert.False (round.gameManager.inGame);
		Assert.Equal (banner, AdManager.I.bannerShown);
		EngineHost.RunSeconds (5f);
		Assert.Equal (1, PlayerPrefs.GetInt (Vehicles.PrefsPrefix + "_level_1_timesLost"));
		Assert.True (round.gameOver.gameObject.activeSelf);
		Assert.False (round.hud.gameObject.activeSelf);
	}
}
