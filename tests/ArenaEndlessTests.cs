/*
 * Drives the arena scenes end to end on the simulated EngineHost. Each test sets the PlayerPrefs
 * the menus would save, loads a scene through Load, advances simulated time with RunSeconds and
 * Frame, and fakes impacts, trigger entries and button clicks; it then checks labels, sliders, car
 * settings and saved prefs. xUnit builds a new instance for each test, so the constructor resets
 * the host and registers the scenes before every test. Hit, Shown, Opponents and Player are the
 * shared probes, and every wait in a test adds onto the one second Load has already run.
 */
using System.Globalization;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaEndlessTests
{
	/// <summary>
	/// Every preference key here starts with this prefix, so the values the test writes are the
	/// ones the game reads.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;

	public ArenaEndlessTests ()
	{
		// Reset comes first, so the registrations after it are made on a fresh host and nothing
		// carries over from an earlier test.
		EngineHost.Reset ();
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
	}

	// A round the menu starts: the flags MPLevelManager saves, the opponents and spawn delay saved for
	// each mode (cars 2 every 3 s, tanks 1 every 4 s, survival 3 every 2 s), the car the shop
	// selected; the scene loads and Play is tapped once the intro has been read.
	static ArenaEndlessManager Load (string survival = "No", string special = "No", int real = 0, int car = 0, string scene = SceneList.ArenaEndless)
	{
		PlayerPrefs.SetString (P + "isSurvival", survival);
		PlayerPrefs.SetString (P + "isSpecial", special);
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		PlayerPrefs.SetInt (P + "RealPlayerIndex", real);
		PlayerPrefs.SetInt (P + "CarIndex", car);
		// Index i pairs each mode with its count and delay, so the keys come out as
		// "_maxOpponentsCar" = 2 and "_spawnDelayCar" = 3, and likewise for Tank and Survival.
		string[] modes = { "Car", "Tank", "Survival" };
		for (int i = 0; i < modes.Length; i++) {
			PlayerPrefs.SetInt (P + "_maxOpponents" + modes[i], new[] { 2, 1, 3 }[i]);
			PlayerPrefs.SetInt (P + "_spawnDelay" + modes[i], new[] { 3, 4, 2 }[i]);
		}
		EngineHost.LoadScene (scene);
		// One simulated second passes before Play. Play is picked by name from all buttons, and
		// First throws if no button has that name.
		EngineHost.RunSeconds (1f);
		EngineHost.Click (Object.FindObjectsOfType<Button> ().First (b => b.name == "Play"));
		// Crash scenes pass through the same Load; their tests ignore this result and look up
		// ArenaManager or ArenaHandler themselves.
		return Object.FindObjectOfType<ArenaEndlessManager> ();
	}

	// The car the part belongs to runs it into the ground at that speed.
	internal static void Hit (GameObject part, float speed)
	{
		// The velocity points along -z with the given magnitude. The tests use it as the impact
		// speed: 30 or 40 to knock a part off, or exactly breakForce against breakForce + 1 to
		// find the threshold.
		part.GetComponentInParent<Rigidbody> ().velocity = new Vector3 (0f, 0f, -speed);
		// The contact point is the part's own position.
		EngineHost.Collide (part, GameObject.Find ("Ground"), part.transform.position);
	}

	static string Shown (GameObject label)
	{
		// A hidden label gives null even if its Text still holds words, so Assert.Null(Shown(x))
		// means the label is not shown. The true flag lets an inactive Text child be found.
		return label.activeSelf ? label.GetComponentInChildren<Text> (true).text : null;
	}

	static DamageManager[] Opponents ()
	{
		// Only the AI cars; the player's car is left out by its isAI flag.
		return Object.FindObjectsOfType<DamageManager> ().Where (d => d.isAI).ToArray ();
	}

	static DamageManager Player ()
	{
		return GameManager.I.playerObject.GetComponent<DamageManager> ();
	}

	[Fact]
	public void EndlessRoundWrecksAnOpponentByItsPartsAndPaysForIt ()
	{
		ArenaEndlessManager arena = Load ();
		Assert.Equal ("ARENA ENDLESS READY", arena.loadingTitleLabel.text);
		Assert.Equal ("Opponents crushed: 0", arena.oppCounterLabel.text);
		Assert.Equal ("Cash Earned: $0", arena.dmgCounterLabel.text);
		Assert.Equal (ArenaEndlessScene.PlayerParts, arena.playerSlider.value);

		// Opponents come out at the spawn points from 10 s on, every 3 s while fewer than 2.
		EngineHost.RunSeconds (8.9f);
		Assert.Empty (Opponents ());
		EngineHost.RunSeconds (0.2f);
		Assert.Single (Opponents ());
		Assert.Equal ("Next opponent ready!", Shown (arena.notificationLabel));
		Assert.Equal (1, arena.totalOpponents);
		// Six more seconds cover the next 3 s spawn, which brings the count to the cap of 2.
		EngineHost.RunSeconds (6f);
		Assert.Equal (2, Opponents ().Length);
		Assert.Equal (2, arena.totalOpponents);
		Assert.Equal (2, arena.aiCars.Length);

		// Each part knocked off pays the car's part value, but the last, which wrecks it.
		DamageManager opponent = Opponents ()[0];
		HealthBar_AI bar = opponent.GetComponentInChildren<HealthBar_AI> ();
		// Every part but the last is knocked off at 30, so the car is still alive and $175 is what
		// OpponentParts - 1 parts pay.
		for (int i = 0; i < ArenaEndlessScene.OpponentParts - 1; i++) {
			Hit (opponent.parts[i], 30f);
		}
		EngineHost.Frame ();
		Assert.Equal ("Cash Earned: $175", arena.dmgCounterLabel.text);
		// The health bar counts the parts left, which is 1 here.
		Assert.Equal (1f, bar.aislider.value);
		// While the car lives only smoke shows; fire comes with the wreck.
		Assert.True (opponent.smokeParticle.activeSelf);
		Assert.False (opponent.fireParticle.activeSelf);
		Hit (opponent.parts[ArenaEndlessScene.OpponentParts - 1], 30f);
		Assert.True (opponent.isDead);
		Assert.True (opponent.fireParticle.activeSelf && opponent.explodeParticle.activeSelf);

		// The health bar reports the death: half the crash value, the notice, the counter, then the
		// player's repair.
		EngineHost.Frame ();
		Assert.False (bar.gameObject.activeSelf);
		Assert.Equal ("Cash Earned: $225", arena.dmgCounterLabel.text);
		Assert.Equal ("Opponent crushed!!!", Shown (arena.notificationLabel));
		// The crushed counter lags the notice by about a second.
		EngineHost.RunSeconds (1.05f);
		Assert.Equal ("Opponents crushed: 1", arena.oppCounterLabel.text);
		Assert.Equal (1, arena.totalOpponents);
		Assert.Single (arena.aiCars);
		EngineHost.RunSeconds (2f);
		Assert.Equal ("Repairing...", Shown (arena.repairLabel));

		// The wreck stops colliding at 5 s and is gone, with its parts, at 10 s.
		Rigidbody body = opponent.GetComponent<Rigidbody> ();
		Assert.False (body.isKinematic);
		// About 5 s after the death: one frame, plus 1.05, 2 and 2 seconds.
		EngineHost.RunSeconds (2f);
		Assert.True (body.isKinematic && !body.detectCollisions);
		EngineHost.RunSeconds (5f);
		// This is compared with == rather than Assert.Null, because a destroyed object is not a
		// null reference; the engine's equality reports it as null.
		Assert.True (opponent == null);
		// The parts array is still readable on the destroyed component, and each entry in it has
		// been destroyed too.
		Assert.All (opponent.parts, p => Assert.True (p == null));

		// Quitting pays the cash earned and keeps it as the best round.
		PlayerPrefs.SetInt (P + "PlayerCoins", 100);
		foreach (string name in new[] { "Pause", "Quit" }) {
			// Each button is looked up right before its click, so Quit is searched for only after
			// Pause has been pressed.
			EngineHost.Click (Object.FindObjectsOfType<Button> ().First (b => b.name == name));
		}
		Assert.Equal (325, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (225, PlayerPrefs.GetInt (P + "BestRoundCash"));
	}

	[Fact]
	public void APartDetachedPastBreakForceCountsInDamageManager ()
	{
		ArenaEndlessManager arena = Load ();
		// That is 10.2 s since load, so exactly one opponent exists.
		EngineHost.RunSeconds (9.2f);
		foreach (DamageManager car in new[] { Player (), Opponents ()[0] }) {
			GameObject part = car.parts[0];
			// Player parts carry DetachablePart and AI parts carry DetachablePartAI, each with its
			// own breakForce.
			float breakForce = car.isAI ? part.GetComponent<DetachablePartAI> ().breakForce : part.GetComponent<DetachablePart> ().breakForce;
			// A speed equal to breakForce leaves the part on, so breaking needs strictly more.
			Hit (part, breakForce);
			Assert.Equal (0, car.detachedParts);
			Assert.Same (car.transform, part.transform.parent);
			// The part leaves the car's hierarchy and gets its own dynamic body.
			Hit (part, breakForce + 1f);
			Assert.Equal (1, car.detachedParts);
			Assert.Null (part.transform.parent);
			Assert.False (part.GetComponent<Rigidbody> ().isKinematic);
			// Hitting a part that is already off does not count it again.
			Hit (part, 100f);
			Assert.Equal (1, car.detachedParts);
		}
		EngineHost.Frame ();
		// Only the player's lost part moves the player slider, one down from full.
		Assert.Equal (ArenaEndlessScene.PlayerParts - 1, arena.playerSlider.value);
	}

	// The part car is crushed past all its parts but one; the deformed car (its resist upgrade adds
	// 100 to maxDamage 300) when the parts' 50 each reach maxDamage.
	[Theory]
	[InlineData (0, 11, 11f, 12f)]
	[InlineData (1, 8, 350f, 400f)]
	public void PlayerCrushedEndsTheRoundAsFail (int car, int crushingParts, float sliderAfterOne, float sliderMax)
	{
		// Only car index 1 gets the resist upgrade; car 0's key stays unset.
		PlayerPrefs.SetFloat (P + "ResistValue_1", 1f);
		ArenaEndlessManager arena = Load (real: car, car: car);
		DamageManager player = Player ();
		// Car 0's bar counts parts, 12 in all. Car 1's counts damage: 300 + 100 = 400.
		Assert.Equal (sliderMax, arena.playerSlider.maxValue);
		for (int i = 0; i < crushingParts - 1; i++) {
			Hit (player.parts[i], 40f);
			EngineHost.Frame ();
			if (i == 0) {
				// After one part the bar reads 12 - 1 = 11 for car 0, and 400 - 50 = 350 for car
				// 1.
				Assert.Equal (sliderAfterOne, arena.playerSlider.value);
			}
		}
		// Still playing after crushingParts - 1 hits: 10 of 12 parts for car 0, 7 × 50 = 350
		// damage for car 1.
		Assert.True (GameManager.I.inGame);
		// The last hit gives 11 parts for car 0 (all but one) or 8 × 50 = 400 for car 1, which
		// ends the round.
		Hit (player.parts[crushingParts - 1], 40f);
		EngineHost.Frame ();
		Assert.False (GameManager.I.inGame);
		Assert.Equal ("Player crushed. Game over.", Shown (arena.notificationLabel));
		// The game-over canvas waits about 3 s after the notice.
		Assert.False (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
		EngineHost.RunSeconds (3.1f);
		Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
		// The level part of this key comes from "Level 1", which Load saves as the selected level.
		Assert.Equal (1, PlayerPrefs.GetInt (P + "_level_1_timesLost"));
	}

	[Fact]
	public void PlayerCarTakesItsSavedUpgradesPaintAndTheArenaOffsets ()
	{
		PlayerPrefs.SetFloat (P + "SpeedValue_0", 40f);
		PlayerPrefs.SetFloat (P + "ForceValue_0", 3000f);
		PlayerPrefs.SetFloat (P + "ResistValue_0", 2.5f);
		// The color is saved as comma-separated components.
		PlayerPrefs.SetString (P + "current_color_carIndex_0", "1,0.5,0");
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE the comma is the decimal separator, so these asserts show the saved values
		// are parsed independently of the current culture. The finally block puts the culture back
		// so other tests are not affected.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			Load ();
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		DamageManager player = Player ();
		VehicleController controller = player.GetComponent<VehicleController> ();
		Assert.Equal (40f, controller.maxSpeedForward);
		Assert.Equal (3000f, controller.maxDriveForce);
		// The paint lands on the first material of the first damage mesh.
		Assert.Equal (new Color (1f, 0.5f, 0f), player.GetComponent<VehicleDamage> ().meshes[0].GetComponent<MeshRenderer> ().materials[0].color);
		// Part: 20, the resist value in place of the inspector's 5, then the arena's 3; loose 8 + 2 + 2;
		// the damage's minimum velocity 4 + 2 + 1.
		Assert.All (player.parts, p => Assert.Equal (25.5f, p.GetComponent<DetachablePart> ().breakForce));
		// The sums are 20 + 2.5 + 3 = 25.5 for break force, 8 + 2 + 2 = 12 for loose force and 4 +
		// 2 + 1 = 7 for minimum velocity.
		Assert.All (player.parts, p => Assert.Equal (12f, p.GetComponent<DetachablePart> ().looseForce));
		Assert.Equal (7f, player.GetComponent<VehicleDamage> ().minVelocity);
	}

	[Fact]
	public void SurvivalSpawnsCoinsAndHardensTheOpponents ()
	{
		ArenaEndlessManager arena = Load ("Yes");
		PowerUpManager powerUps = arena.GetComponent<PowerUpManager> ();
		Assert.Equal ("ARENA SURVIVAL READY", arena.loadingTitleLabel.text);
		Assert.StartsWith ("In Arena Survival mode", arena.loadingHowToLabel.text);
		Assert.Equal ("Coins collected: 0", arena.oppCounterLabel.text);
		// Survival's saved cap of 3 is used, not Car's 2.
		Assert.Equal (3, arena.maxOpponents);
		Assert.Equal (60f, TimeManager.I.timeToComplete);
		// Each coin sits under a spawn point that is itself a child of coinSpawnPositions, hence
		// the grandparent check.
		Assert.All (powerUps.coins, c => Assert.Same (powerUps.coinSpawnPositions, c.transform.parent.parent));
		// In survival the first power-up is off while the second, the boost, stays on.
		Assert.False (powerUps.powerUps[0].activeInHierarchy);
		Assert.True (powerUps.powerUps[1].activeInHierarchy);

		// Each coin pays its value and comes back within the spawn delay.
		Collider car = GameManager.I.playerObject.GetComponentInChildren<Collider> ();
		for (int i = 1; i <= 2; i++) {
			// Coins 1 and 2 are taken, so after the second the totals are 2 coins and 2 × 50 =
			// $100.
			EngineHost.Trigger (powerUps.coins[i].GetComponent<Collider> (), car);
			Assert.Equal ("Coins collected: " + i, arena.oppCounterLabel.text);
			Assert.Equal ("Cash Earned: $" + 50 * i, arena.dmgCounterLabel.text);
			Assert.Equal ("+ $50 cash", Shown (powerUps.powerUpLabel));
			Assert.False (powerUps.coins[i].activeSelf);
			EngineHost.RunSeconds (1.1f);
		}
		// 1 + 2 × 1.1 + 8 = 11.2 s since load, and every taken coin is back.
		EngineHost.RunSeconds (8f);
		Assert.All (powerUps.coins, c => Assert.True (c.activeInHierarchy));

		// Opponents come every 2 s from 10 s on, made harder half a second after.
		EngineHost.RunSeconds (1.6f);
		DamageManager opponent = Opponents ()[0];
		SAICSmartAICar ai = opponent.GetComponent<SAICSmartAICar> ();
		// The expected values are 70 break force, 20 minimum velocity, 950 torque and 7500
		// anti-roll.
		Assert.All (opponent.parts, p => Assert.Equal (15f + 5f + 50f, p.GetComponent<DetachablePartAI> ().breakForce));
		Assert.Equal (10f + 2f + 8f, opponent.GetComponent<VehicleDamageAI> ().minVelocity);
		Assert.Equal (600f + 350f, ai.engineTorque);
		Assert.Equal (5000f + 2500f, ai.antiRoll);
		// By 18.8 s the spawns at 14, 16 and 18 s have passed, but the count stays at the cap of
		// 3.
		EngineHost.RunSeconds (6f);
		Assert.Equal (3, Opponents ().Length);
	}

	[Fact]
	public void TankHuntAimsAtTheTurretAndPaysNoCashForParts ()
	{
		// The upgrades are saved for car index 0, which CarIndex still selects, so 27 below shows
		// a tank ignores them.
		PlayerPrefs.SetFloat (P + "SpeedValue_0", 40f);
		PlayerPrefs.SetFloat (P + "ForceValue_0", 3000f);
		// RealPlayerIndex 5 makes the player drive the tank.
		ArenaEndlessManager arena = Load (special: "Yes", real: 5);
		PowerUpManager powerUps = arena.GetComponent<PowerUpManager> ();
		Assert.Equal ("TANK HUNT READY", arena.loadingTitleLabel.text);
		Assert.Equal ("Opponents crushed: 0", arena.oppCounterLabel.text);
		// The camera controller follows the turret rather than the car.
		Assert.Same (GameObject.FindGameObjectWithTag ("Turret").transform, GameManager.I.vcc.target);
		Assert.True (arena.huntCamSettings.activeSelf && !arena.normalCamSettings.activeSelf);
		// The player's health bar is hidden by switching off the slider's parent.
		Assert.False (arena.playerSlider.transform.parent.gameObject.activeSelf);
		Assert.Equal (1, arena.maxOpponents);
		Assert.Equal (60f, TimeManager.I.timeToComplete);
		Assert.False (powerUps.powerUps[0].activeInHierarchy);
		// Every power-up but the first is placed under spawnPositions.
		Assert.All (powerUps.powerUps.Skip (1), p => Assert.Same (powerUps.spawnPositions, p.transform.parent.parent));

		// No upgrades and no arena offsets on the tank.
		DamageManager player = Player ();
		Assert.Equal (27f, player.GetComponent<VehicleController> ().maxSpeedForward);
		Assert.All (player.parts, p => Assert.Equal (25f, p.GetComponent<DetachablePart> ().breakForce));

		// The opponent comes at 5 s; its parts and its wreck pay nothing, and no repair follows.
		EngineHost.RunSeconds (3.9f);
		Assert.Empty (Opponents ());
		EngineHost.RunSeconds (0.2f);
		DamageManager opponent = Opponents ()[0];
		foreach (GameObject part in opponent.parts) {
			// All parts come off, so the tank is wrecked by its parts alone.
			Hit (part, 30f);
		}
		Assert.True (opponent.isDead);
		EngineHost.Frame ();
		Assert.Equal ("Cash Earned: $0", arena.dmgCounterLabel.text);
		Assert.Equal ("Opponent crushed!!!", Shown (arena.notificationLabel));
		EngineHost.RunSeconds (1.05f);
		Assert.Equal ("Opponents crushed: 1", arena.oppCounterLabel.text);
		// 1.05 + 2.1 s after the death, past the point where an endless car gets "Repairing...",
		// and no repair label has appeared.
		EngineHost.RunSeconds (2.1f);
		Assert.Null (Shown (arena.repairLabel));
	}

	[Fact]
	public void HardHitsWreckAnOpponentPastMaxDamage ()
	{
		ArenaEndlessManager arena = Load ();
		EngineHost.RunSeconds (9.2f);
		DamageManager opponent = Opponents ()[0];
		SAICSmartAICar ai = opponent.GetComponent<SAICSmartAICar> ();
		GameObject chasis = opponent.transform.Find ("Chasis").gameObject;
		// A hit at 12 adds no damage.
		Hit (chasis, 12f);
		Assert.Equal (0, opponent.currentDamage);
		// Each hit at 50 adds 50 damage: 19 × 50 = 950, still alive, and the twentieth reaches
		// 1000 and wrecks the car.
		for (int i = 0; i < 19; i++) {
			Hit (chasis, 50f);
		}
		Assert.Equal (950, opponent.currentDamage);
		Assert.False (opponent.isDead);
		Hit (chasis, 50f);
		Assert.True (opponent.isDead);
		Rigidbody body = opponent.GetComponent<Rigidbody> ();
		Assert.True (body.isKinematic && !body.detectCollisions);
		// The wreck's AI loses control, has no waypoint and brakes.
		Assert.True (!ai.canControl && ai.waypoint == null && ai.brakeOnEnd);
		Assert.True (opponent.fireParticle.activeSelf && opponent.explodeParticle.activeSelf);
		EngineHost.Frame ();
		// No part came off, so the $50 is the wreck's payment alone.
		Assert.Equal ("Cash Earned: $50", arena.dmgCounterLabel.text);
		Assert.Equal ("Opponent crushed!!!", Shown (arena.notificationLabel));
		EngineHost.RunSeconds (10f);
		Assert.True (opponent == null);
	}

	[Fact]
	public void PowerUpsArePlacedShowTheirLabelsAndComeBack ()
	{
		ArenaEndlessManager arena = Load ();
		PowerUpManager powerUps = arena.GetComponent<PowerUpManager> ();
		GameObject[] p = powerUps.powerUps;
		// Each power-up sits on a spawn point under spawnPositions, at that point's exact
		// position.
		Assert.All (p, pu => Assert.Same (powerUps.spawnPositions, pu.transform.parent.parent));
		Assert.All (p, pu => Assert.Equal (pu.transform.parent.position, pu.transform.position));
		// Coins stay hidden outside survival.
		Assert.All (powerUps.coins, c => Assert.False (c.activeInHierarchy));

		// ShowPath draws the way from the car to the endless pickup, the boost.
		GameObject player = GameManager.I.playerObject;
		LineRenderer line = player.GetComponent<LineRenderer> ();
		Assert.True (line.enabled);
		// The path is a single segment from the car's position to the boost pickup.
		Assert.Equal (2, line.positionCount);
		Assert.Equal (player.transform.position, line.GetPosition (0));
		Assert.Equal (p[1].transform.position, line.GetPosition (1));

		Collider car = player.GetComponentInChildren<Collider> ();
		PlayerHandler handler = player.GetComponent<PlayerHandler> ();
		// The boost is read before the pickup, so the +100 after it is measured from here.
		float boost = handler.currentBoost;
		EngineHost.Trigger (p[0].GetComponent<Collider> (), car);
		Assert.Equal ("Repairing...", Shown (powerUps.powerUpLabel));
		Assert.False (p[0].activeSelf);
		// Each wait of 1.1 s lets the previous pickup's label clear before the next one.
		EngineHost.RunSeconds (1.1f);
		EngineHost.Trigger (p[1].GetComponent<Collider> (), car);
		Assert.Equal ("Boost Added...", Shown (powerUps.powerUpLabel));
		Assert.Equal (boost + 100f, handler.currentBoost);
		EngineHost.RunSeconds (1.1f);

		// The explosion hides its power-up at once and shows its label a second later.
		MeshRenderer bomb = p[2].GetComponent<MeshRenderer> ();
		EngineHost.Trigger (p[2].GetComponent<Collider> (), car);
		// Right after the trigger the bomb only stops rendering: its object is still active and
		// its label has not yet appeared.
		Assert.False (bomb.enabled);
		Assert.Null (Shown (powerUps.powerUpLabel));
		EngineHost.RunSeconds (1.05f);
		Assert.Equal ("BOOOM!!!", Shown (powerUps.powerUpLabel));
		Assert.False (p[2].activeSelf);
		EngineHost.RunSeconds (1.05f);
		// About two seconds after the trigger the renderer is back on, ready for the next
		// placement.
		Assert.True (bomb.enabled);

		EngineHost.Trigger (p[3].GetComponent<Collider> (), car);
		Assert.Equal ("Invincible...", Shown (powerUps.powerUpLabel));
		// 9.9 s after the pickup it is still hidden; by 10.1 s it and every other power-up are
		// active again on spawn points.
		EngineHost.RunSeconds (9.9f);
		Assert.False (p[3].activeSelf);
		EngineHost.RunSeconds (0.2f);
		Assert.All (p, pu => Assert.True (pu.activeInHierarchy && pu.transform.parent.parent == powerUps.spawnPositions));
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void CrashLevelIsWonAtThreeWrecksAndLostPastTenParts (bool win)
	{
		// Load still presses Play here; its returned manager is not used.
		Load (scene: SceneList.CrashLevelPrefix + 2);
		ArenaManager arena = Object.FindObjectOfType<ArenaManager> ();
		DamageManager[] opponents = { arena.ai1, arena.ai2, arena.ai3 };
		Slider[] sliders = { arena.ai1slider, arena.ai2slider, arena.ai3slider };
		for (int i = 0; i < 3; i++) {
			// Three parts come off the first opponent only, so its slider reads OpponentParts - 3
			// while the others stay at full.
			Hit (opponents[0].parts[i], 30f);
		}
		EngineHost.Frame ();
		Assert.Equal (ArenaEndlessScene.OpponentParts - 3, sliders[0].value);
		Assert.Equal (ArenaEndlessScene.OpponentParts, sliders[1].maxValue);

		if (win) {
			// The opponents are wrecked in turn, each followed by a frame for the report and 1.1 s
			// for the notice.
			for (int i = 0; i < 3; i++) {
				foreach (GameObject part in opponents[i].parts) {
					Hit (part, 30f);
				}
				EngineHost.Frame ();
				Assert.True (opponents[i].isDead);
				Assert.False (sliders[i].gameObject.activeSelf);
				Assert.Equal ("Opponent crushed!!!", Shown (arena.notificationLabel));
				EngineHost.RunSeconds (1.1f);
			}
			// The third wreck wins the round: play stops, the arena object is turned off and one
			// level is unlocked.
			Assert.False (GameManager.I.inGame);
			Assert.False (arena.gameObject.activeSelf);
			Assert.Equal (1, PlayerPrefs.GetInt (P + "unlockedLevelCount"));
		} else {
			DamageManager player = Player ();
			// Ten lost parts keep the round going, and the eleventh ends it.
			for (int i = 0; i < 10; i++) {
				Hit (player.parts[i], 30f);
			}
			EngineHost.Frame ();
			Assert.True (GameManager.I.inGame);
			Assert.Equal (ArenaEndlessScene.PlayerParts - 10, arena.playerSlider.value);
			Hit (player.parts[10], 30f);
			EngineHost.Frame ();
			Assert.False (GameManager.I.inGame);
			// Here the game-over canvas is shown within half a second.
			EngineHost.RunSeconds (0.5f);
			Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
			Assert.Equal (1, PlayerPrefs.GetInt (P + "_level_1_timesLost"));
		}
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void CrashArenaIntroSpawnsTheAIAndHandsOverControl (bool skip)
	{
		Load (scene: SceneList.Crash);
		ArenaHandler handler = Object.FindObjectOfType<ArenaHandler> ();
		SAICSmartAICar[] ai = Object.FindObjectsOfType<SAICSmartAICar> ();
		AINameTag[] tags = Object.FindObjectsOfType<AINameTag> ();
		GameObject player = GameManager.I.playerObject;
		// The targets are every AI car, including the car itself, plus the player.
		Transform[] targets = ai.Select (a => a.transform).Append (player.transform).ToArray ();
		Assert.Equal (new[] { 0, 1, 2 }, ai.Select (a => a.AIIndex).OrderBy (i => i));
		// All three cars spawn at different points, each one on an aiSpawn position.
		Assert.Equal (3, ai.Select (a => a.transform.position).Distinct ().Count ());
		Assert.All (ai, a => Assert.Contains (handler.aiSpawn, s => s.position == a.transform.position));
		Assert.All (ai, a => Assert.Contains (a.waypoint, targets));
		Assert.All (ai, a => Assert.False (a.canControl));
		Assert.Equal (3, tags.Length);
		// During the intro every name tag faces the intro camera.
		Assert.All (tags, t => Assert.Same (handler.introCamera.transform, t.cam));
		// Neither the player's driving nor the camera controller is enabled until the intro ends.
		Assert.False (player.GetComponent<VehicleController> ().enabled || GameManager.I.vcc.enabled);
		Assert.False (handler.controllerHUD.activeSelf || handler.gameplayCamera.gameObject.activeSelf);

		if (skip) {
			// Click reports whether the button was pressed; the test requires true for Skip Intro.
			Assert.True (EngineHost.Click (Object.FindObjectsOfType<Button> ().First (b => b.name == "Skip Intro")));
		} else {
			// Without a skip, control is still withheld at 3.9 s and handed over by 4.1 s.
			EngineHost.RunSeconds (3.9f);
			Assert.False (handler.controllerHUD.activeSelf);
			EngineHost.RunSeconds (0.2f);
		}
		EngineHost.Frame ();
		Assert.True (handler.gameplayCamera.gameObject.activeSelf && !handler.introCamera.gameObject.activeSelf);
		Assert.All (tags, t => Assert.Same (handler.gameplayCamera.transform, t.cam));
		// The first tag's forward vector against the unit direction to the gameplay camera gives a
		// dot product above 0.999, an angle under about 2.6 degrees.
		Assert.True (Vector3.Dot (tags[0].transform.forward, (handler.gameplayCamera.transform.position - tags[0].transform.position).normalized) > 0.999f);
		Assert.All (ai, a => Assert.True (a.canControl));
		Assert.True (player.GetComponent<VehicleController> ().enabled && GameManager.I.vcc.enabled);
		Assert.True (handler.controllerHUD.activeSelf);

		// Each AI car's wreck counts; the last one wins the round.
		foreach (SAICSmartAICar car in ai) {
			// The round continues until the last AI car is wrecked.
			Assert.True (GameManager.I.inGame);
			foreach (GameObject part in car.GetComponent<DamageManager> ().parts) {
				Hit (part, 30f);
			}
			EngineHost.Frame ();
		}
		Assert.False (GameManager.I.inGame);
		// Wrecking the third car wins the round and unlocks one level.
		Assert.Equal (1, PlayerPrefs.GetInt (P + "unlockedLevelCount"));
	}
}
