/*
 * Drives gameplay rounds through the engine host and checks how they start, run and end: the intro
 * semaphore, the countdown clock, the staged game-over screen, earnings by mode, level unlocking,
 * pause, slow motion, reset and respawn. Before each test, the constructor resets the host and
 * registers the built scene list. Load then re-registers the free-ride scene with a builder that
 * captures the built Round, so each test reads its objects from that record after one frame.
 * Settings reach the round only through PlayerPrefs keys under the shared prefix, written before
 * Load runs.
 */
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// Every PlayerPrefs key in these tests is this prefix plus a name.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;

	public RoundTests ()
	{
		// xUnit builds a new instance for each test, so this reset and the scene registration run
		// before every test.
		EngineHost.Reset ();
		EngineHost.RegisterScenes (SceneList.BuildList ());
	}

	// Loads a round on the level the menu saved, with the mode's set-up (none for a plain round),
	// and runs its first frame.
	static GameplayScenes.Round Load (string level, System.Action<GameplayScenes.Round> mode = null)
	{
		GameplayScenes.Round round = null;
		// Written before LoadScene so the level name is in place when the round's builder runs.
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", level);
		// Re-registering FreeRide replaces the scene list's builder for it, so loading it builds
		// this test's round, with the mode's set-up passed in, and the lambda keeps the result.
		EngineHost.RegisterScene (SceneList.FreeRide, () => round = GameplayScenes.BuildRound (mode));
		EngineHost.LoadScene (SceneList.FreeRide);
		// The captured round is returned only after this frame has run the load.
		EngineHost.Frame ();
		return round;
	}

	static string Label (GameplayScenes.Round round, string name)
	{
		// The true flag includes inactive children, since the game-over parts are shown in stages
		// and may still be hidden; First throws if no Text has that name.
		return round.gameOver.GetComponentsInChildren<Text> (true).First (t => t.gameObject.name == name).text;
	}

	// ---- 15. Round start and end

	[Fact]
	public void RoundStartsFromTheSceneLoadAndTheCountdownEndsItAsFail ()
	{
		PlayerPrefs.SetInt (P + "CarIndex", 1);
		PlayerPrefs.SetInt (P + "RealPlayerIndex", 1);
		PlayerPrefs.SetInt (P + "SelectedGameType", (int)ModeSettings.Type.Hover);
		PlayerPrefs.SetString (P + "isSurvival", "Yes");
		// Coins are checked unchanged after the fail, since no mode manager is added to this
		// round.
		PlayerPrefs.SetInt (P + "PlayerCoins", 700);
		// Two earlier losses on level 2, so one more failed end should make it 3.
		PlayerPrefs.SetInt (P + "_level_2_timesLost", 2);
		// The mode set-up only adds a Crowd sound, so the checks below can see the intro mute it
		// and the Play tap enable it.
		GameplayScenes.Round round = Load ("Level 2", r => GameplayScenes.Sound ("Crowd", null, GameplayScenes.Clip ("Crowd", 5f)));

		// "Level 2" selects the second of the three level objects, and the simulator holds that
		// same object as its current level.
		Assert.Equal (new[] { false, true, false }, round.levels.Select (l => l.activeSelf));
		Assert.Same (round.levels[1], round.simulator.currentActiveLevel);
		GameObject car = GameManager.I.playerObject;
		Assert.Equal ("Voxel Muscle(Clone)", car.name);
		Assert.Equal ("Player", car.tag);
		Assert.Equal (round.spawner.startingPosition.position, car.transform.position);
		Assert.Same (car.transform, round.vehicleCamera.target);
		Assert.NotEmpty (PlayersList.Instance.activePlayerIndexes);
		Assert.All (PlayersList.Instance.activePlayerIndexes, i => Assert.Equal (ModeSettings.Type.Hover, PlayersList.Instance.player[i].type));

		// The intro mutes all but the music; the semaphore lights up a second apart.
		AudioSource music = GameObject.Find ("Music").GetComponent<AudioSource> ();
		AudioSource win = GameManager.I.endOfLevelSound;
		AudioSource crowd = GameObject.Find ("Crowd").GetComponent<AudioSource> ();
		Assert.True (music.enabled);
		Assert.False (win.enabled || crowd.enabled);
		SemaphoreBar lights = GameManager.I.semaphore;
		// Each second advances the semaphore one stage, from one light to two lights to three.
		foreach (Sprite sprite in new[] { lights.onelight, lights.twolights, lights.threelights }) {
			EngineHost.RunSeconds (1f);
			Assert.Same (sprite, lights.currentlight.sprite);
		}
		Assert.True (lights.semaphoreWarm.isPlaying && lights.semaphoreGo.isPlaying && lights.semaphoreGo.enabled);
		// The brake holds the car through the lights and is released when the fourth second hides
		// the semaphore.
		Assert.True (GameManager.I.brakeOnStart);
		EngineHost.RunSeconds (1f);
		Assert.False (lights.gameObject.activeSelf);
		Assert.False (GameManager.I.brakeOnStart);
		Assert.Equal (0f, TimeManager.I.timer);

		// Play starts the clock: 90 s on level 2, counting down (the label shows it once a second).
		EngineHost.RunSeconds (0.5f);
		// After the 4.5 s intro, Play starts the round and enables the sounds the intro muted.
		Assert.True (EngineHost.Click (round.playButton));
		Assert.True (win.enabled && crowd.enabled && GameManager.I.inGame);
		EngineHost.RunSeconds (25f);
		// 90 − 25 = 65 s would read 01:05; the label is refreshed once a second and still shows
		// 01:06.
		Assert.Equal ("Time: 01:06", round.hud.Find ("Timer/Time Label").GetComponent<Text> ().text);
		// At 89.5 s the round is still on; one more second passes 90 s and ends it.
		EngineHost.RunSeconds (64.5f);
		Assert.True (GameManager.I.inGame);
		EngineHost.RunSeconds (1f);

		// This is a failed end: the loss count goes from 2 to 3 and coins stay at 700. The car is
		// frozen (kinematic) with its controller off. Music and the win sound stay enabled while
		// the crowd stops.
		Assert.False (GameManager.I.inGame);
		Assert.False (TimeManager.I.gameObject.activeSelf);
		Assert.False (round.hud.gameObject.activeSelf);
		Assert.True (round.gameOver.gameObject.activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_level_2_timesLost"));
		Assert.Equal (700, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.True (music.enabled && win.enabled);
		Assert.False (crowd.enabled);
		Assert.True (car.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (car.GetComponent<VehicleController> ().enabled);

		// The game-over screen comes in stages.
		string[] steps = { "Round Time", "Best Round", "Magic Box", "Restart" };
		// At step i, exactly the first i parts are active. For example, at i = 2 the expected
		// states are {true, true, false, false}. Each second then shows the next part.
		for (int i = 0; i < steps.Length; i++) {
			Assert.Equal (steps.Select ((s, j) => j < i), steps.Select (s => round.gameOver.Find (s).gameObject.activeSelf));
			EngineHost.RunSeconds (1f);
		}
		// The round time is the full 90 s, the best so far reads $0, and the high-score alert is
		// shown.
		Assert.Equal ("90 sec", Label (round, "Round Time"));
		Assert.Equal ("Best so far: $0", Label (round, "Best Round"));
		Assert.Equal ("NEW HIGH SCORE!", Label (round, "High Score Alert"));

		MagicBox box = round.gameOver.GetComponentInChildren<MagicBox> ();
		// A score of 1250 shows the win label rather than the lose label and is written into
		// Total.
		box.DisplayScore (1250);
		Assert.False (box.looseLabel.activeSelf);
		Assert.True (box.winLabel.activeSelf);
		Assert.Equal ("1250", Label (round, "Total"));
	}

	// ---- the rules a round's end rests on

	// The mode's manager, idle on the SimulatorManager object, holding what the round earned.
	static void Mode (string mode, GameObject simulator)
	{
		MonoBehaviour manager = null;
		// Each case adds one manager with preset earnings: 450 damage, three kills, 400 cash,
		// 523.7 distance with three hits, or parking on level 2 with five coins.
		switch (mode) {
		case "arena":
			manager = simulator.AddComponent<VoxelArenaManager> ();
			((VoxelArenaManager)manager).totalDamage = 450;
			break;
		case "zombies":
			manager = simulator.AddComponent<VoxelFpsManager> ();
			((VoxelFpsManager)manager).deadOpponentCount = 3;
			break;
		case "race":
			manager = simulator.AddComponent<RacingManager> ();
			((RacingManager)manager).cashThisRace = 400;
			break;
		case "highway":
			HighwayManager highway = simulator.AddComponent<HighwayManager> ();
			highway.distancePassed = 523.7f;
			highway.charsHit = 3;
			manager = highway;
			break;
		default:
			SpeedParkingManager parking = simulator.AddComponent<SpeedParkingManager> ();
			parking.levelNumber = 2;
			parking.coinsCollected = 5;
			// Only "bumped" sets endByBumps; "parked" and any other name give a plain parking end.
			parking.endByBumps = mode == "bumped";
			manager = parking;
			break;
		}
		// Disabled so the manager stays idle and its preset values are unchanged when the round
		// ends.
		manager.enabled = false;
	}

	// Earnings by mode, the best round kept only when beaten, the parking stars (capped at 3 a
	// level) and the best-round label.
	[Theory]
	[InlineData ("arena", 1450, 450, 4, "Best so far: $450", true)]
	[InlineData ("zombies", 1300, 350, 4, "Best so far: $350", false)]
	[InlineData ("race", 1400, 400, 4, "Best so far: $400", false)]
	[InlineData ("highway", 1823, 823, 4, "Best so far: $823", true)]
	[InlineData ("parked", 1005, 350, 6, "Congratulations!", true)]
	[InlineData ("bumped", 1000, 350, 4, "Too many bumps :/", true)]
	public void FailAddsTheModesEarningsAndKeepsTheBestRound (string mode, int coins, int best, int stars, string label, bool alert)
	{
		// Starting state: 1000 coins, best round 350, 4 total stars and 1 star on level 2; each
		// row's expectations are measured against these values.
		PlayerPrefs.SetInt (P + "PlayerCoins", 1000);
		PlayerPrefs.SetInt (P + "BestRoundCash", 350);
		PlayerPrefs.SetInt (P + "_totalGameStars", 4);
		PlayerPrefs.SetInt (P + "_starsForLevel_2", 1);
		GameplayScenes.Round round = Load ("Level 1", r => Mode (mode, r.simulator.gameObject));
		// inGame is set directly, as if Play had been tapped.
		GameManager.I.inGame = true;
		GameManager.I.EndGame ("Fail");
		// 2.1 s is long enough for the staged game-over screen to reach its Best Round part.
		EngineHost.RunSeconds (2.1f);

		// Arena: 450 damage adds 450 coins and beats 350, so it becomes the best with the alert.
		// Zombies: three kills add 300 and the best stays 350. Highway: 523.7 distance and three
		// hits add 823. Parked: adds the 5 coins and keeps 350. Bumped: adds nothing.
		Assert.Equal (coins, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (best, PlayerPrefs.GetInt (P + "BestRoundCash"));
		Assert.Equal (stars, PlayerPrefs.GetInt (P + "_totalGameStars"));
		// Only the parked row changes stars: the total goes 4 → 6 and level 2 goes from 1 to 3,
		// the per-level cap.
		Assert.Equal (stars == 6 ? 3 : 1, PlayerPrefs.GetInt (P + "_starsForLevel_2"));
		Assert.Equal (label, Label (round, "Best Round"));
		Assert.Equal (alert, round.gameOver.Find ("Best Round/High Score Alert").gameObject.activeSelf);
	}

	[Fact]
	public void WinUnlocksTheNextLevelOncePerLevel ()
	{
		// Level 1 is won twice and then Level 2; the repeated win must not count again, which the
		// count of 2 and the passOnce flags of 1 check.
		foreach (string level in new[] { "Level 1", "Level 1", "Level 2" }) {
			GameplayScenes.Round round = Load (level);
			EngineHost.Click (round.playButton);
			GameManager.I.EndGame ("Win");
			// The round is ended a second time after inGame is forced back on; the checks after
			// the loop show level 1 still recorded as passed once and never as lost.
			GameManager.I.inGame = true;
			GameManager.I.EndGame ("Win");
			EngineHost.RunSeconds (2f);
			Assert.True (!round.hud.gameObject.activeSelf && round.gameOver.gameObject.activeSelf);
		}
		Assert.Equal (2, PlayerPrefs.GetInt (P + "unlockedLevelCount"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "passOnce_Level 1"));
		Assert.Equal (1, PlayerPrefs.GetInt (P + "passOnce_Level 2"));
		Assert.Equal (0, PlayerPrefs.GetInt (P + "_level_1_timesLost"));
	}

	// In a round without ComboManager, which sets the time scale every frame.
	[Fact]
	public void PauseSlowMotionAndResetActOnTheRound ()
	{
		// globalTimeScale 0.8 is set during the build, so the normal scale the round returns to is
		// 0.8, not 1.
		GameplayScenes.Round round = Load ("Level 1", r => r.gameManager.globalTimeScale = 0.8f);
		EngineHost.Click (round.playButton);
		EngineHost.RunSeconds (5f);
		Assert.Equal (0.8f, Time.timeScale);

		// While paused, the time scale is 0 and the countdown timer does not move over a full
		// second.
		EngineHost.Click (round.pauseButton);
		float timer = TimeManager.I.timer;
		EngineHost.RunSeconds (1f);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (TimeManager.I.isGamePaused);
		Assert.Equal (timer, TimeManager.I.timer);
		Assert.True (EngineHost.Click (round.hud.Find ("Pause Menu/Resume").GetComponent<Button> ()));
		EngineHost.Frame ();
		Assert.Equal (0.8f, Time.timeScale);
		Assert.True (TimeManager.I.timer > timer);

		// Slow motion drops the scale to 0.5 and returns it to 0.8 somewhere between 0.45 s and
		// 0.55 s.
		GameManager.I.SloMo (null);
		EngineHost.RunSeconds (0.45f);
		Assert.Equal (0.5f, Time.timeScale);
		EngineHost.RunSeconds (0.1f);
		Assert.Equal (0.8f, Time.timeScale);

		GameObject car = GameManager.I.playerObject;
		car.transform.position = new Vector3 (20f, 3f, 5f);
		car.transform.rotation = Quaternion.Euler (0f, 90f, 30f);
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (4f, 0f, 9f);
		// No frame runs between the click and the checks, so the reset to the spawn point with
		// zero velocity happens within the click itself.
		Assert.True (EngineHost.Click (round.hud.Find ("Reset").GetComponent<Button> ()));
		Assert.Equal (round.spawner.startingPosition.position, car.transform.position);
		Assert.Equal (round.spawner.startingPosition.rotation, car.transform.rotation);
		Assert.Equal (Vector3.zero, car.GetComponent<Rigidbody> ().velocity);
	}

	[Fact]
	public void RespawnCountsDownThenPutsTheCarAtTheStart ()
	{
		// The VoxelArena set-up adds the arena manager whose red label shows the respawn
		// countdown.
		GameplayScenes.Round round = Load ("Level 1", GameplayScenes.VoxelArena);
		GameObject car = GameManager.I.playerObject;
		car.transform.position = new Vector3 (20f, 3f, 5f);
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (4f, 0f, 9f);
		GameObject red = ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager> ().redTextLabel;
		Assert.True (EngineHost.Click (round.hud.Find ("Respawn").GetComponent<Button> ()));
		// The label counts 3, 2, 1 a second apart while the car stays where it was put; then the
		// label hides and the car is back at the start, at rest.
		for (int n = 3; n >= 1; n--) {
			Assert.True (red.activeSelf);
			Assert.Equal ("Respawn in " + n + " sec...", red.GetComponentInChildren<Text> ().text);
			Assert.Equal (new Vector3 (20f, 3f, 5f), car.transform.position);
			EngineHost.RunSeconds (1f);
		}
		Assert.False (red.activeSelf);
		Assert.Equal (round.spawner.startingPosition.position, car.transform.position);
		Assert.Equal (Vector3.zero, car.GetComponent<Rigidbody> ().velocity);
	}
}
