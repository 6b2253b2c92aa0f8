using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RacingTests
{
	const string P = Vehicles.PrefsPrefix;

	public RacingTests ()
	{
		EngineHost.Reset ();
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
	}

	// The race the menu starts on level 1 with the first car: the scene loads and Play is tapped.
	static RacingManager Load (string scene = SceneList.Race, bool labels = true)
	{
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		PlayerPrefs.SetInt (P + "_OrderLevelNumber", 1);
		EngineHost.LoadScene (scene);
		RacingManager.Instance.usePosLabels = labels;
		EngineHost.Frame ();
		EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ());
		return RacingManager.Instance;
	}

	static string Label (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	// Moves the player's car, or another, onto the circuit's waypoints in turn.
	static void Drive (params int[] waypoints)
	{
		Drive (GameManager.I.playerObject.transform, waypoints);
	}

	static void Drive (Transform car, params int[] waypoints)
	{
		foreach (int i in waypoints) {
			car.position = RaceScene.Waypoints[i];
			EngineHost.RunSeconds (0.4f);
		}
	}

	[Fact]
	public void RaceIsDrivenRoundItsLapsAndEndsWithStarsAndCash ()
	{
		RacingManager race = Load ();
		Assert.Equal (3, race.totalLaps);
		Assert.Equal (3, Object.FindObjectsOfType<SAICSmartAICar> ().Count (ai => ai.useCircuit && ai.circuit != null));
		Assert.Equal (new[] { "#1", "#2", "#3", "#4" }, race.activeLabels.Select (l => l.numLabel.text));
		Transform circuit = race.racingWaypoints;
		Assert.Equal (new[] { true, false, false, false }, circuit.Cast<Transform> ().Select (wp => wp.gameObject.activeSelf));
		Assert.Equal (5, circuit.GetChild (1).childCount);

		// The orbit camera shows the car, the HUD hidden, through the start delay.
		OrbitCamera orbit = GameManager.I.vcc.GetComponent<OrbitCamera> ();
		EngineHost.RunSeconds (4.8f);
		Assert.False (GameManager.I.inGame);
		Assert.True (orbit.enabled && !GameManager.I.vcc.enabled);
		Assert.False (MenuHandlerGameplay.Instance.gameplayCanvas.activeSelf);
		EngineHost.RunSeconds (0.4f);
		Assert.True (GameManager.I.inGame);
		Assert.True (GameManager.I.vcc.enabled && !orbit.enabled);
		Assert.True (MenuHandlerGameplay.Instance.gameplayCanvas.activeSelf);

		// The car stands at the start line: its first pass starts the race.
		Assert.Equal ("Lap: 1/3", Label ("Lap Label"));
		Assert.Equal ("Pos: 1/4", Label ("Position Label"));
		Assert.True (circuit.GetChild (1).gameObject.activeSelf);
		Drive (1, 2, 3, 0);
		Assert.Equal ("Lap: 2/3", Label ("Lap Label"));
		EngineHost.RunSeconds (12f);
		Assert.Equal ("Lap Time: 00:12", Label ("Lap Time Label"));
		Assert.Equal ("00:12", race.playerLabel.timeLabel.text);
		Drive (1, 2, 3, 0, 1, 2, 3, 0);
		Assert.True (race.player.finishedRace);
		Assert.True (orbit.enabled && !GameManager.I.vcc.enabled);

		EngineHost.RunSeconds (5.5f);
		Assert.False (GameManager.I.inGame);
		Assert.Equal ("Player", race.activeLabels[0].nameLabel.text);
		Assert.Equal (Color.green, race.activeLabels[0].nameLabel.color);
		Assert.Equal ("Racer 1", race.activeLabels[1].nameLabel.text);
		// Opponents left at the start are given finishing times after the player's.
		string playerTime = race.activeLabels[0].timeLabel.text;
		Assert.All (race.activeLabels.Skip (1), l => Assert.True (string.CompareOrdinal (l.timeLabel.text, playerTime) > 0, l.timeLabel.text));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_starsForLevel_1"));
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_totalGameStars"));
		Assert.Equal (500, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
	}

	// The opponents' cars, moved as physics would, report their waypoints, laps and checkpoints.
	[Fact]
	public void PositionCountsRacersAtOrPastThePlayer ()
	{
		RacingManager race = Load ();
		EngineHost.RunSeconds (5.2f);
		// The first two start within reach of the start line, as the player does.
		Assert.Equal (new[] { 1, 1, 0 }, race.racingOpponents.Select (r => r.waypointsPassed));
		Assert.Equal (Color.white, race.activeLabels[0].nameLabel.color);
		Transform car = race.racingOpponents[0].competitor;
		Transform[] checkpoints = SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager> ().checkpoints;
		Assert.Same (checkpoints[2], car.GetComponent<OpponentHandlerAI> ().nextCheckpoint);
		Drive (car, 1);
		Assert.Equal (2, race.racingOpponents[0].nextWaypointIndex);
		Assert.Same (checkpoints[3], car.GetComponent<OpponentHandlerAI> ().nextCheckpoint);

		// Racer 1 has passed as many waypoints as the player (2), racer 2 one fewer.
		Drive (1);
		Assert.Equal ("Pos: 2/4", Label ("Position Label"));
		Drive (2);
		Assert.Equal ("Pos: 1/4", Label ("Position Label"));

		// Racer 1 goes round its laps; past the last its race ends on the last lap.
		Drive (car, 2, 3, 0);
		Assert.Equal (2, race.racingOpponents[0].currentLap);
		Assert.Equal ("00:00", race.activeLabels[0].timeLabel.text);
		Drive (car, 1, 2, 3, 0, 1, 2, 3, 0);
		Assert.Equal (3, race.racingOpponents[0].currentLap);
		Assert.True (race.racingOpponents[0].finishedRace);
		Assert.Same (checkpoints[3], car.GetComponent<OpponentHandlerAI> ().nextCheckpoint);
		Drive (3);
		Assert.Equal ("Pos: 2/4", Label ("Position Label"));
		Assert.Equal ("00:06", race.activeLabels[1].timeLabel.text);
	}

	// The player ends behind some opponents, with stars from an earlier race on this level.
	[Theory]
	[InlineData (0, 0, 3, 7, 500)]
	[InlineData (1, 0, 2, 6, 300)]
	[InlineData (2, 0, 1, 5, 100)]
	[InlineData (3, 0, 0, 4, 0)]
	[InlineData (1, 2, 2, 4, 0)]
	[InlineData (0, 2, 3, 5, 500)]
	public void StarsAndCashAreGivenByPositionOnlyWhenBetter (int ahead, int stored, int stars, int total, int cash)
	{
		PlayerPrefs.SetInt (P + "_starsForLevel_1", stored);
		PlayerPrefs.SetInt (P + "_totalGameStars", 4);
		PlayerPrefs.SetInt (P + "PlayerCoins", 50);
		RacingManager race = Load ();
		EngineHost.RunSeconds (5.2f);
		Drive (1);
		for (int i = 0; i < ahead; i++) {
			Drive (race.racingOpponents[i].competitor, 0, 1, 2, 3);
		}

		race.EndGameRacing ();
		EngineHost.RunSeconds (0.5f);
		Assert.Equal ("Player", race.activeLabels[ahead].nameLabel.text);
		Assert.Equal (ahead + 1, race.finalPlayerPos);
		Assert.Equal (stars, PlayerPrefs.GetInt (P + "_starsForLevel_1"));
		Assert.Equal (total, PlayerPrefs.GetInt (P + "_totalGameStars"));
		Assert.Equal (cash, race.cashThisRace);
		Assert.Equal (50 + cash, PlayerPrefs.GetInt (P + "PlayerCoins"));
	}

	// With the position board off, a race ended before the player's first pass still ranks all
	// four, and the opponents that passed nothing are given a time.
	[Fact]
	public void RaceEndedBeforeAnyPassRanksEveryRacerWithTheBoardOff ()
	{
		RacingManager race = Load (labels: false);
		GameManager.I.playerObject.transform.position = new Vector3 (0f, 0.5f, -30f);
		EngineHost.RunSeconds (5.2f);
		Assert.Equal (new[] { 1, 1, 0, 0 }, race.racingOpponents.Select (r => r.waypointsPassed).Append (race.player.waypointsPassed));
		race.EndGameRacing ();
		Assert.InRange (race.finalPlayerPos, 3, 4);
		Assert.All (race.activeLabels.Where (l => l.nameLabel.text != "Player"), l => Assert.NotEqual ("00:00", l.timeLabel.text));
	}

	[Fact]
	public void TimeTrialRunsOneLapAgainstTheClockFromTheFirstPass ()
	{
		RacingManager race = Load (SceneList.TimeTrial);
		Assert.True (race.isTimeTrial);
		Assert.Equal (90f, race.timeToBeat);
		Assert.Equal (1, race.totalLaps);
		Assert.Empty (race.racingOpponents);

		// Away from the start line the clock waits for the car's first pass.
		GameManager.I.playerObject.transform.position = new Vector3 (0f, 0.5f, -30f);
		EngineHost.RunSeconds (7f);
		Assert.Equal ("Lap Time: --:--", Label ("Lap Time Label"));
		Assert.Equal ("Pos: 1/1", Label ("Position Label"));
		Drive (0);
		EngineHost.RunSeconds (2f);
		Assert.Equal ("Lap Time: 00:02", Label ("Lap Time Label"));
		Drive (1, 2, 3);
		Assert.False (race.player.finishedRace);
		Drive (0);
		Assert.True (race.player.finishedRace);
		Assert.Equal (1, race.player.currentLap);

		EngineHost.RunSeconds (5.5f);
		Assert.Equal (3, PlayerPrefs.GetInt (P + "_starsForLevel_1"));
		Assert.Equal (500, PlayerPrefs.GetInt (P + "PlayerCoins"));
	}

	[Fact]
	public void OpponentsFollowCheckpointsAndArrivalsAreListedInOrder ()
	{
		RacingManager race = Load ();
		EngineHost.RunSeconds (12f);
		GameObject level = SimulatorManager.I.currentActiveLevel;
		CheckpointManager checkpoints = level.GetComponent<CheckpointManager> ();
		Assert.Equal (5, checkpoints.checkpoints.Length);
		Assert.Same (SceneVehicleSpawner.Instance.startingPosition, checkpoints.checkpoints[0]);
		Assert.Equal (4, checkpoints.totalCheckPoints);
		Assert.False (checkpoints.checkpoints[1].GetComponent<MeshRenderer> ().enabled);
		for (int i = 0; i < 6; i++) {
			checkpoints.UpdateCheckpointIndex ();
		}
		Assert.Equal (4, checkpoints.lastSpotPassedIndex);

		OpponentHandlerAI[] opponents = Object.FindObjectsOfType<OpponentHandlerAI> ();
		Assert.Equal (3, opponents.Length);
		Assert.Same (checkpoints.checkpoints[1], race.racingOpponents[2].competitor.GetComponent<OpponentHandlerAI> ().nextCheckpoint);

		// Two opponents cross the finish spot in turn.
		Collider finish = level.transform.Find ("Finish").GetComponent<Collider> ();
		PositionManager positions = level.GetComponent<PositionManager> ();
		EngineHost.Trigger (finish, opponents[2].GetComponentInChildren<Collider> ());
		string time = string.Format (PositionManager.format, 0, Mathf.FloorToInt (TimeManager.I.timer));
		EngineHost.RunSeconds (1f);
		EngineHost.Trigger (finish, opponents[0].GetComponentInChildren<Collider> ());
		Assert.Equal (new[] { opponents[2].name, opponents[0].name, "NaN", "NaN" }, positions.names);
		Assert.Equal (time, positions.times[0]);
		Assert.NotEqual ("00:00", positions.times[1]);
		Assert.Equal (2, positions.opponentsFinished);
		Assert.True (opponents[2].GetComponent<SAICSmartAICar> ().brakeOnEnd);

		// A boost pickup on the track adds 50 boost and lights the boost for a second.
		PlayerHandler handler = GameManager.I.playerObject.GetComponent<PlayerHandler> ();
		float boost = handler.currentBoost;
		EngineHost.Trigger (Object.FindObjectOfType<PowerUpVoxel> ().GetComponent<Collider> (), GameManager.I.playerObject.GetComponentInChildren<Collider> ());
		Assert.Equal (boost + 50f, handler.currentBoost);
		Assert.True (handler.boostParticles.activeSelf);
		EngineHost.RunSeconds (1.1f);
		Assert.False (handler.boostParticles.activeSelf);
	}
}
