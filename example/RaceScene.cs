/*
 * The race scenes, built as their scene files hold them on the round GameplayScenes.BuildRound
 * makes. RacingManager sits on the SimulatorManager object with PowerUpManagerVoxel (boost pickups
 * only). Each level holds RacingLevels (laps, position rewards, the time-trial limit), its circuit
 * (a WaypointCircuit whose waypoints the player's car passes in turn, the first one at the start
 * line), the spawn positions of the opponents, CheckpointManager with its checkpoints, the finish
 * spot where opponents report their arrival, and PositionManager. The HUD shows the lap, position
 * and lap-time labels and the position board, whose label template RacingManager copies to an
 * anchor for each racer. The race opponents are the car opponents of the catalogue with
 * OpponentHandlerAI. The Play button shows the orbit camera before the intro's ResetTime, which
 * starts the race after RacingManager's start delay. The time-trial scene is the same track with
 * no opponents, each level set as a time trial of RacingManager's one lap.
 */
using UnityEngine;
using UnityEngine.UI;

public static class RaceScene {

	public const int Opponents = 3;

	// The circuit: the start line just ahead of the player's starting position, then round a loop.
	public static readonly Vector3[] Waypoints = {
		new Vector3 (0f, 0.5f, 5f), new Vector3 (30f, 0.5f, 40f), new Vector3 (0f, 0.5f, 75f), new Vector3 (-30f, 0.5f, 40f)
	};

	public static void Build (GameplayScenes.Round round) {
		Build (round, false);
	}

	public static void TimeTrial (GameplayScenes.Round round) {
		Build (round, true);
	}

	static void Build (GameplayScenes.Round round, bool timeTrial) {
		GameObject simulator = round.simulator.gameObject;
		Transform hud = round.hud;

		for (int i = 0; i < round.levels.Length; i++) {
			Level (round.levels[i], i + 1, timeTrial);
		}
		RaceOpponents ();

		RacingManager racing = simulator.Add<RacingManager> ();
		racing.useTriggers = true;
		racing.triggerSize = new Vector3 (12f, 4f, 2f);
		racing.useVisualCheckpoints = true;
		racing.visualCheckpoint = GameplayScenes.Prefab ("Checkpoint Arch", Marker);
		racing.racingStartDelay = 5f;
		racing.kinematicTime = 5f;
		// The time trial's lap; a race reads its laps from the level.
		racing.totalLaps = 1;
		racing.enemyType = RacingManager.Type.Car;
		racing.playerLapLabel = GameplayScenes.Txt ("Lap Label", hud, "");
		racing.playerPosLabel = GameplayScenes.Txt ("Position Label", hud, "");
		racing.playerLapTimeLabel = GameplayScenes.Txt ("Lap Time Label", hud, "");

		// The position board, shown by RacingManager: an anchor for each racer and the label template.
		Transform board = GameplayScenes.Obj ("Race Positions", hud).transform;
		racing.usePosLabels = true;
		racing.labelAnchors = GameplayScenes.Obj ("Anchors", board).transform;
		for (int i = 0; i <= Opponents; i++) {
			GameplayScenes.At ("Anchor " + (i + 1), racing.labelAnchors, new Vector3 (0f, -30f * i, 0f));
		}
		GameObject template = new GameObject ("Racer Label", typeof (RectTransform));
		template.transform.SetParent (board, false);
		PositionLabel label = template.Add<PositionLabel> ();
		label.numLabel = GameplayScenes.Txt ("Number", template.transform, "#");
		label.nameLabel = GameplayScenes.Txt ("Name", template.transform, "");
		label.timeLabel = GameplayScenes.Txt ("Time", template.transform, "00:00");
		racing.posLabelTemplate = template;
		template.SetActive (false);
		board.gameObject.SetActive (false);

		PowerUpManagerVoxel powerUps = simulator.Add<PowerUpManagerVoxel> ();
		powerUps.spawnDelay = 10;
		powerUps.useBombs = false;
		powerUps.useHealth = false;
		powerUps.maxPowerups = 2;
		powerUps.powerPositions = GameplayScenes.Spots ("Boost Positions", 2, 30f, 1f);
		powerUps.powerUps = new GameObject[] { GameplayScenes.Prefab ("Boost Pickup", p => GameplayScenes.Pickup (p).giveBoost = true) };

		// The intro's Play: the orbit camera first, then ResetTime, which starts the delayed race.
		GameHowToStart intro = round.playButton.GetComponentInParent<GameHowToStart> ();
		intro.howTo.GetComponent<Text> ().text = timeTrial ? "Drive the lap against the clock." : "Race the others round the laps.";
		round.playButton.onClick.RemoveListener (intro.ResetTime);
		round.playButton.onClick.AddListener (() => racing.ShowKinematicCamera (true));
		round.playButton.onClick.AddListener (intro.ResetTime);
	}

	static void Level (GameObject level, int number, bool timeTrial) {
		RacingLevels settings = level.Add<RacingLevels> ();
		settings.timeTrial = timeTrial;
		settings.levelSettings.maxLaps = 2 + number;
		settings.levelSettings.positionRewards = new int[] { 500 * number, 300 * number, 100 * number };
		settings.levelSettings.maxTime = 60f + 30f * number;

		WaypointCircuit circuit = GameplayScenes.Obj ("Circuit", level.transform).Add<WaypointCircuit> ();
		Transform checkpoints = GameplayScenes.Obj ("Checkpoints", level.transform).transform;
		circuit.waypointList.items = new Transform[Waypoints.Length];
		for (int i = 0; i < Waypoints.Length; i++) {
			Vector3 next = Waypoints[(i + 1) % Waypoints.Length];
			Transform wp = GameplayScenes.At ("Waypoint " + (i + 1), circuit.transform, Waypoints[i]);
			wp.LookAt (next);
			circuit.waypointList.items[i] = wp;
			Marker (GameplayScenes.At ("Checkpoint " + (i + 1), checkpoints, Waypoints[i]).gameObject);
		}

		Transform spawns = GameplayScenes.Obj ("SpawnPositions", level.transform).transform;
		for (int i = 0; i < (timeTrial ? 0 : Opponents); i++) {
			GameplayScenes.At ("Spawn " + (i + 1), spawns, new Vector3 (4f * (i % 2 == 0 ? -1 : 1), 0.5f, -3f - 4f * (i / 2)));
		}

		CheckpointManager checkpointManager = level.Add<CheckpointManager> ();
		checkpointManager.LevelCheckpoints = checkpoints;
		checkpointManager.leaderboardID = "leaderboard_race_" + number;

		GameObject finish = GameplayScenes.Obj ("Finish", level.transform);
		finish.tag = "ParkingSpot";
		finish.transform.position = Waypoints[0];
		BoxCollider line = finish.Add<BoxCollider> ();
		line.size = new Vector3 (12f, 4f, 2f);
		line.isTrigger = true;

		// Arrivals fill the first free slot: names read "NaN" and times "00:00" until then.
		PositionManager positions = level.Add<PositionManager> ();
		positions.totalRacers = Opponents + 1;
		positions.names = new string[Opponents + 1];
		positions.times = new string[Opponents + 1];
		for (int i = 0; i <= Opponents; i++) {
			positions.names[i] = "NaN";
			positions.times[i] = "00:00";
		}
	}

	static void Marker (GameObject go) {
		go.Add<MeshFilter> ();
		go.Add<MeshRenderer> ();
	}

	// This scene's catalogue holds the car opponents with OpponentHandlerAI.
	static void RaceOpponents () {
		foreach (OpponentSettings entry in PlayersList.Instance.opponent) {
			if (entry.type == ModeSettings.Type.Car) {
				entry.prefab = GameplayScenes.Prefab ("Race " + entry.prefab.name, root => {
					Vehicles.OpponentCar (root);
					root.Add<OpponentHandlerAI> ();
				});
			}
		}
	}
}
