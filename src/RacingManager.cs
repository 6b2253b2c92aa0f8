/*
 * Runs a lap race on the active level. At start it reads the level's settings and prepares
 * waypoint triggers, random sub-waypoints and checkpoint visuals. It also spawns one AI opponent
 * with a position label for each spawn point, and registers the player after a delay. Racers then
 * report waypoints and laps through the Update methods, which fill RaceCompetitor records.
 * Standing comes only from the number of waypoints passed. When the player finishes, an
 * orbit-camera shot plays, final ranks and estimated times are written to the labels, and stars
 * and cash are saved to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RacingManager : MonoBehaviour {

	private static RacingManager _Instance;

	[Header ("Waypoint Settings")] 
	public Transform racingWaypoints;
	public bool	 useTriggers;
	public Vector3 triggerSize;
	public bool  useSubWaypoints = true;
	public int subWaypointCount = 4;
	public int radiusX = 4;

	public bool 			useVisualCheckpoints;
	public GameObject	visualCheckpoint;

	[Header ("Start Settings")] 
	public Transform startPosParent;

	private OrbitCamera oc;
	public float racingStartDelay = 5.0f;

	[Header ("Race Settings")] 
	public int 	starsForThisRace;
	public int 	cashThisRace;
	public int 	realLevelNumber;
	public int 	finalPlayerPos;
	public bool isTimeTrial;
	public int totalOpponents;
	public int totalLaps;
	public int currentLap;
	public float timeToBeat;

	private RacingLevels rl;

	[Header ("UI Settings")] 
	public Text playerLapLabel;
	public Text playerPosLabel;
	public Text playerLapTimeLabel;

	/// <summary>
	/// Waypoint counts rebuilt by CalculatePlayerPosition: opponents in racingOpponents order, with
	/// the player appended last.
	/// </summary>
	public List<int> cwp = new List<int> ();

	public bool usePosLabels;
	public GameObject posLabelTemplate;
	public Transform labelAnchors;
	/// <summary>
	/// Opponent labels fill indexes 0 to totalOpponents-1 in spawn order, and InitLabels appends
	/// the player's label last. CalculateGameEndStuff later rewrites each label by finishing rank.
	/// </summary>
	public List<PositionLabel> activeLabels = new List<PositionLabel> ();
	public PositionLabel playerLabel;
	public Color playerTextColor = Color.green;
	public Color opponentTextColor = Color.white;

	[Header ("Game End Settings")] 
	public float kinematicTime = 5.0f;

	[Header ("Player Settings")] 
	public RaceCompetitor player;
	public VoxelDamageManager vdmPlayer;
	public int currentPlayerPos;

	[Header ("Opponent Settings")] 
	public Type enemyType;
	public List<RaceCompetitor> racingOpponents = new List<RaceCompetitor> ();

	public static RacingManager Instance
	{
		get
		{
			// The instance is found with FindObjectOfType on first access and cached for later
			// calls.
			if (_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(RacingManager)) as RacingManager;
			}
			return _Instance;
		}
	}

	// Use this for initialization
	void Start () {
		// set opponents
		PlayersList.Instance.CreateActiveOpponentListByMode((int)enemyType);

		// This must run first, because it sets racingWaypoints and startPosParent, which every
		// setup step below reads.
		InitLevelSettings ();

		if (useTriggers) {
			SetUpWaypointTriggers ();
		}
		if (useSubWaypoints) {
			SetUpSubWaypoints ();
		}
		if (useVisualCheckpoints) {
			SetUpVisualWaypoints ();
			ShowNextPlayerWaypoint (0);
		}
		// The player is registered only after a 3-second wait, while opponents spawn within this
		// frame.
		StartCoroutine (InitializePlayer ());
		InitializeOpponents ();

		if (usePosLabels) {
			posLabelTemplate.transform.parent.gameObject.SetActive (true);
		}
		// Opponent labels are cloned from posLabelTemplate inside InitializeOpponents. InitLabels
		// then moves the template itself into place as the player's label, so it has to run after
		// the clones exist.
		InitLabels ();

		// The player starts ranked last; for example, 4 opponents give position 5.
		currentPlayerPos = totalOpponents + 1;

		// get this race stars
		realLevelNumber = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "_OrderLevelNumber");
		// Best stars are stored per level number. A missing key counts as 0, which is the value
		// SetRaceStars must beat.
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix() + "_starsForLevel_" + realLevelNumber)) {
			starsForThisRace = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "_starsForLevel_" + realLevelNumber);
		} else {
			starsForThisRace = 0;
		}
	}

	void InitLabels () {
		// The player's label takes the anchor after the opponents. With 4 opponents it sits under
		// anchor 4 and reads "#5".
		int plIndex = totalOpponents;

		playerLabel = posLabelTemplate.GetComponent<PositionLabel> ();
		posLabelTemplate.transform.SetParent (labelAnchors.GetChild (plIndex).transform);
		posLabelTemplate.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		posLabelTemplate.transform.localPosition = Vector3.zero;
		posLabelTemplate.GetComponent<PositionLabel> ().playerIndex = plIndex;
		posLabelTemplate.GetComponent<PositionLabel> ().isPlayer = true;

		posLabelTemplate.GetComponent<PositionLabel> ().useLabel = usePosLabels;
		posLabelTemplate.GetComponent<PositionLabel> ().numLabel.text = "#" + (plIndex + 1).ToString ();

		posLabelTemplate.SetActive (true);

		activeLabels.Add (posLabelTemplate.GetComponent<PositionLabel> ());
	}

	public void ShowKinematicCamera (bool start) {
		StartCoroutine (KinematicCamera (start));
	}

	/// <summary>
	/// With true, an OrbitCamera is added to the driving camera's object, the driving camera is
	/// turned off and the view orbits the player. With false, the gameplay canvas is hidden for
	/// racingStartDelay seconds and the driving camera comes back. The false branch uses the oc
	/// created by an earlier true call.
	/// </summary>
	IEnumerator KinematicCamera (bool start) {
		if (start) {
			oc = GameManager.I.vcc.gameObject.AddComponent<OrbitCamera> ();
			GameManager.I.vcc.enabled = false;
			oc.target = GameManager.I.playerObject.transform;
			oc.enabled = true;

			oc.distance = 10;
			oc.xSpeed = 3;

			yield return new WaitForEndOfFrame ();
		} else {
			MenuHandlerGameplay.Instance.gameplayCanvas.SetActive (false);

			yield return new WaitForSeconds (racingStartDelay);

			oc.enabled = false;
			GameManager.I.vcc.enabled = true;
			oc.target = null;
			MenuHandlerGameplay.Instance.gameplayCanvas.SetActive (true);
		}
	}

	void SetUpSubWaypoints () {
		// instantiate subwaypoints at random positions
		int wpIndex = 0;
		// Iterating a Transform visits only its direct children, so the sub-waypoints added below
		// are not revisited.
		foreach (Transform wp in racingWaypoints) {
			for (int i = 0; i < subWaypointCount; i++) {
				// Every sub-waypoint under the same waypoint gets the same name, built from that
				// waypoint's index.
				GameObject subWaypoint = new GameObject ("SubWP_" + wpIndex);
				subWaypoint.transform.parent = wp;
				subWaypoint.transform.position = Vector3.zero;

				// The integer Random.Range excludes its maximum, so radiusX 4 yields offsets from
				// -4 to 3.
				int xpos = Random.Range (radiusX * -1, radiusX);
				// The world position was just set to zero, so y and z read back as 0. Each
				// sub-waypoint ends at local (xpos, 0, 0), a sideways offset along its waypoint's
				// local x axis.
				subWaypoint.transform.localPosition = new Vector3 (xpos, subWaypoint.transform.position.y, subWaypoint.transform.position.z);
			}
			wpIndex++;
		}
	}

	void InitLevelSettings () {
		// get relevant gameobjects and define settings
		rl = SimulatorManager.I.currentActiveLevel.GetComponent<RacingLevels>();
		racingWaypoints = rl.transform.GetComponentInChildren<WaypointCircuit>().transform;
		startPosParent = SimulatorManager.I.currentActiveLevel.transform.FindChild ("SpawnPositions").transform;

		// In a time trial totalLaps keeps its inspector value, and only timeToBeat comes from the
		// level.
		if (!rl.timeTrial) {
			totalLaps = rl.levelSettings.maxLaps;
			isTimeTrial = false;
		} else {
			isTimeTrial = true;
			timeToBeat = rl.levelSettings.maxTime;
		}
	}

	void SetUpWaypointTriggers () {
		foreach (Transform wp in racingWaypoints) {
			// Each direct child waypoint gets a trigger box of triggerSize and the "Waypoint" tag.
			BoxCollider bc = wp.gameObject.AddComponent<BoxCollider> ();
			wp.tag = "Waypoint";
			bc.size = triggerSize;
			bc.isTrigger = true;
		}
	}

	void SetUpVisualWaypoints () {
		// go through all currently set up waypoints and instantiate a checkpoint visual
		foreach (Transform wp in racingWaypoints) {
			GameObject checkpoint = Instantiate (visualCheckpoint, wp.position, wp.rotation) as GameObject;
			checkpoint.transform.parent = wp;
			// Every waypoint starts inactive, which hides its visual and disables any trigger
			// collider on it. ShowNextPlayerWaypoint then enables one waypoint at a time.
			wp.gameObject.SetActive (false);
		}
	}

	// set up next checkpoint
	public void ShowNextPlayerWaypoint (int wIndex) {
		// Only the waypoint at wIndex is left active. GetChild throws if wIndex is at or beyond
		// the child count.
		foreach (Transform wp in racingWaypoints) {
			wp.gameObject.SetActive (false);
		}

		// set active the next waypoint for the player
		racingWaypoints.GetChild (wIndex).gameObject.SetActive (true);
	}
		
	// actually spawn players and register in RacingManager
	IEnumerator InitializePlayer () {
		yield return new WaitForSeconds (3);

		// If no player object exists yet, the player record is left untouched, and the vdmPlayer
		// block below runs only if vdmPlayer was set elsewhere.
		if (GameManager.I.playerObject) {
			vdmPlayer = GameManager.I.playerObject.GetComponent<VoxelDamageManager> ();

			player.competitor = GameManager.I.playerObject.transform;
			player.isPlayer = true;
			player.currentLap = 1;
			player.lapTime = 0;
			player.lastLapTime = 0;
			player.totalRaceTime = 0;
			player.nextWaypointIndex = 0;
			player.finishedRace = false;
		}

		if (vdmPlayer) {
			vdmPlayer.isRacing = true;
			// The player's damage manager is pointed at the circuit's first waypoint and told how
			// many waypoints the circuit lists.
			vdmPlayer.nextWaypoint = racingWaypoints.GetComponent<WaypointCircuit> ().waypointList.items [0];
			vdmPlayer.totalWp = racingWaypoints.GetComponent<WaypointCircuit> ().waypointList.items.Length;
		}
	}

	void InitializeOpponents () {
		int playerCarIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "CarIndex");
		// Opponent cars are drawn from active indexes 0 up to the player's car index plus 4.
		int endIndex = playerCarIndex + 4;

		// check if above array length
		if (endIndex >= (PlayersList.Instance.activeOpponentIndexes.Length - 1)) {
			// The range is clamped to the last valid index. For example, car index 7 with 10
			// active opponents gives 11, which becomes 9.
			endIndex = PlayersList.Instance.activeOpponentIndexes.Length - 1;
		}

		// One opponent is spawned for each spawn position, so the child count sets both the
		// opponent total and the number of labels.
		totalOpponents = startPosParent.childCount;

		// loop through each parent in startpos
		int childCount = 0;
		foreach (Transform pos in startPosParent) {
			// spawn one opponent car at position
			int randomCarIndex = Random.Range (0, endIndex + 1);

			GameObject opponentCar = Instantiate (PlayersList.Instance.opponent [PlayersList.Instance.activeOpponentIndexes [randomCarIndex]].prefab, pos.position, pos.rotation) as GameObject;
			opponentCar.GetComponent<VoxelDamageManager> ().isRacing = true;
			opponentCar.GetComponent<VoxelDamageManager> ().poolCarIndex = childCount;

			SAICSmartAICar sc = opponentCar.GetComponent<SAICSmartAICar> ();
			sc.useCircuit = true;
			sc.circuit = racingWaypoints.GetComponent<WaypointCircuit> ();

			// Add to Racing Manager list
			racingOpponents.Add (new RaceCompetitor ());

			// create label
			GameObject label = Instantiate (posLabelTemplate, labelAnchors.GetChild (childCount).transform.localPosition, Quaternion.identity) as GameObject; 
			label.transform.SetParent (labelAnchors.GetChild (childCount).transform);
			label.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			label.transform.localPosition = Vector3.zero;
			label.SetActive (true);
			label.GetComponent<PositionLabel> ().useLabel = usePosLabels;
			label.GetComponent<PositionLabel> ().playerIndex = childCount;
			label.GetComponent<PositionLabel> ().isPlayer = false;
			activeLabels.Add (label.GetComponent<PositionLabel>());
			label.GetComponent<PositionLabel> ().numLabel.text = "#" + (childCount + 1).ToString ();

			childCount++;
		}
	}

	public void RegisterRacer (Transform r, int rIndex, int wpIndex) {
		// rIndex indexes both racingOpponents and activeLabels. This works because opponent labels
		// occupy the first indexes in spawn order.
		racingOpponents [rIndex].isPlayer = false;
		racingOpponents [rIndex].competitor = r;
		racingOpponents [rIndex].currentLap = 1;
		racingOpponents [rIndex].lapTime = 0;
		racingOpponents [rIndex].lastLapTime = 0;
		racingOpponents [rIndex].totalRaceTime = 0;
		racingOpponents [rIndex].nextWaypointIndex = wpIndex;
		racingOpponents [rIndex].finishedRace = false;

		if (usePosLabels) {
			activeLabels [rIndex].nameLabel.color = opponentTextColor;
		}
	}

	// this is where the 'laps' are tracked in positional terms
	public void UpdateNextRacerWaypointIndex (int racerIndex, int wpIndex) {
		// waypointsPassed only grows and is the only measure used for ranking, so laps show up in
		// position only through it.
		racingOpponents [racerIndex].nextWaypointIndex = wpIndex;
		racingOpponents [racerIndex].waypointsPassed++;
	}

	public void UpdateLapForRacer (int racerIndex, int lap, float lastLapTime) {
		racingOpponents [racerIndex].currentLap = lap;
		racingOpponents [racerIndex].lastLapTime = lastLapTime;

		// check if finished racing
		if (racingOpponents [racerIndex].currentLap > totalLaps) {
			racingOpponents [racerIndex].currentLap = totalLaps;
			racingOpponents [racerIndex].finishedRace = true;
		}
	}

	public void UpdateNextPlayerWaypointIndex (int wpIndex) {
		player.nextWaypointIndex = wpIndex;
		player.waypointsPassed++;
		// The damage manager gets the new target, only that checkpoint is made visible, and the
		// player's position is recomputed.
		vdmPlayer.nextWaypoint = racingWaypoints.GetComponent<WaypointCircuit> ().waypointList.items [wpIndex];
		ShowNextPlayerWaypoint (wpIndex);

		CalculatePlayerPosition ();
	}

	public void UpdateLapForPlayer (int lap, float lastLapTime) {
		player.currentLap = lap;
		player.lastLapTime = lastLapTime;

		// check if finished racing
		if (player.currentLap > totalLaps) {
			player.currentLap = totalLaps;
			player.finishedRace = true;
			StartCoroutine (EndRacingKinematic ());
		}
	}

	#region GameEnd

	/// <summary>
	/// Ends the race at once, without the orbit-camera shot.
	/// </summary>
	public void EndGameRacing () {
		CalculateGameEndStuff ();
		GameManager.I.EndGame ("Fail");
	}

	/// <summary>
	/// Uses the oc created by ShowKinematicCamera(true). It orbits faster than the start shot
	/// (xSpeed 40 against 3), hides the HUD for kinematicTime seconds, then restores the driving
	/// camera before computing standings.
	/// </summary>
	IEnumerator EndRacingKinematic () {
		GameManager.I.vcc.enabled = false;
		oc.target = GameManager.I.playerObject.transform;
		oc.enabled = true;

		oc.distance = 10;
		oc.xSpeed = 40;

		yield return new WaitForEndOfFrame ();

		MenuHandlerGameplay.Instance.gameplayCanvas.SetActive (false);

		yield return new WaitForSeconds (kinematicTime);

		oc.enabled = false;
		GameManager.I.vcc.enabled = true;
		oc.target = null;
		MenuHandlerGameplay.Instance.gameplayCanvas.SetActive (true);

		CalculateGameEndStuff ();
		GameManager.I.EndGame ("Fail");
	}

	public void DisplayAdBanner () {
		AdManager.I.DisplayBanner ();
	}

	public void HideAdBanner () {
		AdManager.I.HideBanner ();
	}

	public void CalculateGameEndStuff () {
		// Each Key is a racer's index in racingOpponents. The player is added last with Key equal
		// to the opponent count, which pIndex keeps.
		List<KeyValuePair <int, int> > orderCheck = new List<KeyValuePair<int, int>> ();
		int indexCount = 0;
		foreach (RaceCompetitor rc in racingOpponents) {
			orderCheck.Add (new KeyValuePair<int, int> (indexCount, rc.waypointsPassed));
			indexCount++;
		}
		orderCheck.Add (new KeyValuePair<int, int> (indexCount, player.waypointsPassed));

		// save the playerindex for later
		int pIndex = indexCount;

		// Sorts by waypoints passed, highest first. A pair's place in the sorted list is its rank
		// and the label index it writes to.
		orderCheck.Sort(delegate(KeyValuePair<int, int> x, KeyValuePair<int, int> y) {
			return y.Value.CompareTo(x.Value); } );

		int labelIndex = 0;
		foreach (KeyValuePair<int, int> kvp in orderCheck) {
			if (kvp.Key == pIndex) {
				// this is the player
				activeLabels [labelIndex].nameLabel.text = "Player";
				activeLabels [labelIndex].nameLabel.color = playerTextColor;
				activeLabels [labelIndex].timeLabel.color = playerTextColor;
				activeLabels [labelIndex].numLabel.color = playerTextColor;

				int minutes = 0;
				int seconds = 0;
				string playerTime = string.Empty;

				// find out how many laps the player has
				if (player.currentLap == 1 && totalLaps > 1) {
					minutes = Mathf.FloorToInt (player.lapTime / 60);
					seconds = Mathf.FloorToInt (player.lapTime - minutes * 60);
				} else if (player.currentLap == totalLaps && !player.finishedRace) {
					minutes = Mathf.FloorToInt ((player.totalRaceTime + player.lapTime) / 60);
					seconds = Mathf.FloorToInt ((player.totalRaceTime + player.lapTime) - minutes * 60);
				} else {
					minutes = Mathf.FloorToInt (player.totalRaceTime / 60);
					seconds = Mathf.FloorToInt (player.totalRaceTime - minutes * 60);
				}

				playerTime = string.Format ("{0:00}:{1:00}", minutes, seconds);
				activeLabels [labelIndex].timeLabel.text = playerTime;

				//  check if player has improved highscore--> give stars
				SetRaceStars (labelIndex);

				// set final position for this race so we can pass where the player finished the race
				finalPlayerPos = labelIndex + 1;
			} else {
				// this is an opponent
				int opNum = kvp.Key + 1;
				activeLabels [labelIndex].nameLabel.text = "Racer " + opNum;
				activeLabels [labelIndex].nameLabel.color = opponentTextColor;

				int oppTime = 0;
				int oppSeconds = 0;
				string opponentTimeDone = string.Empty;

				// calculate a try at an estimated time they would have finished
				int wpstotal = racingWaypoints.childCount;
				int wpsc = racingOpponents [kvp.Key].waypointsPassed;
				// The estimate is the opponent's seconds per waypoint. If that is zero, the
				// player's average plus 0.2 to 1 second is used instead.
				float thisPositiveRandomVariance = wpsc > 0 ? racingOpponents [kvp.Key].totalRaceTime / wpsc : 0;

				if (thisPositiveRandomVariance == 0) {
					thisPositiveRandomVariance = (player.waypointsPassed > 0 ? player.totalRaceTime / player.waypointsPassed : 0) + Random.Range (0.2f, 1f);
				}
				// For example, 3 s per waypoint, 10 waypoints and 3 laps give 90 seconds plus up
				// to 5, shown as "01:30" to "01:35".
				float opponentTime = (thisPositiveRandomVariance * wpstotal * totalLaps) + Random.Range (0.0f, 5.0f);

				oppTime = Mathf.FloorToInt (opponentTime / 60);
				oppSeconds = Mathf.FloorToInt (opponentTime - oppTime * 60);

				opponentTimeDone = string.Format ("{0:00}:{1:00}", oppTime, oppSeconds);
				activeLabels [labelIndex].timeLabel.text = opponentTimeDone;
			}

			labelIndex++;
		}
	}

	void SetRaceStars (int playerPosIndex) {
		// Rank index 0, 1 or 2 earns 3, 2 or 1 stars. Lower ranks clamp to 0.
		int totalStars = 3 - playerPosIndex;

		// just to make sure
		if (totalStars <= 0) {
			totalStars = 0;
		}

		// we check if this race's stars are better than the old one, if yes, register the stars
		if (totalStars > starsForThisRace) {
			// ALSO set the cash won this race
			// if position is 4th onwards, set 0
			if (playerPosIndex > 2) {
				cashThisRace = 0;
			} else {
				// positionRewards is indexed by rank index, so it needs at least three entries.
				cashThisRace = rl.levelSettings.positionRewards [playerPosIndex];
			}

			Debug.Log ("Setting " + totalStars + " stars for this race...");

			// finally, set player prefs to the new amount of stars for this race
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "_starsForLevel_" + realLevelNumber, totalStars);

			// now set the total game stars so we can unlock next warehouse
			int existingStars = 0;

			if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix() + "_totalGameStars")) {
				existingStars = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix() + "_totalGameStars");
			}

			// Only the improvement is added to the game total. For example, a stored 1 replaced by
			// 3 adds 2.
			int difference = totalStars - starsForThisRace;

			int newTotalStars = existingStars + difference;

			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix() + "_totalGameStars", newTotalStars);
		}
	}

	#endregion

	void Update () {
		// The HUD stops refreshing once the player finishes, leaving the last values on screen.
		if (GameManager.I.inGame && !player.finishedRace) {
			// UI Settings
			playerLapLabel.text = "Lap: " + player.currentLap + "/" + totalLaps;

			if (player.lapTime == 0) {
				playerLapTimeLabel.text = "Lap Time: --:--";
			} else {
				// calculate time string
				int minutes = Mathf.FloorToInt (player.lapTime / 60F);
				// For example, a lap time of 75.4 gives minutes 1 and seconds 15, shown as
				// "01:15".
				int seconds = Mathf.FloorToInt (player.lapTime - minutes * 60);
				string thisLapTime = string.Format ("{0:00}:{1:00}", minutes, seconds);
				playerLapTimeLabel.text = "Lap Time: " + thisLapTime;
			}

			playerPosLabel.text = "Pos: " + currentPlayerPos + "/" + (totalOpponents + 1).ToString();
		}
	}

	void CalculatePlayerPosition () {
		cwp.Clear ();
		foreach (RaceCompetitor rc in racingOpponents) {
			cwp.Add (rc.waypointsPassed);
		}
		cwp.Add (player.waypointsPassed);

		// calculate player position
		currentPlayerPos = GetCarPosition (cwp);
	}

	/// <summary>
	/// Gets the car position in the "order" of positions.
	/// </summary>
	/// <param name="allWapointCounts">List of integers with number of waypoints passed by each car</param>
	public int GetCarPosition (List<int> allWapointCounts) {
		// the player is the last in the list by default (kinda id hack)
		int playerCount = player.waypointsPassed;
		int position = 0;

		// Every count at or above the player's own is counted, including the player's, so ties
		// rank ahead of the player. For example, opponents [5, 3, 7] plus player 5 give position
		// 3.
		foreach (int i in allWapointCounts) {
			if (i >= playerCount) {
				position++;
			}
		}

		return position;
	}

	/// <summary>
	/// Start casts enemyType to int to choose the opponent list mode.
	/// </summary>
	public enum Type {Car, Heli, Airplane, Tank, Bike, Weapon, Character, Hover, Highway }

	public void UpdatePlayerBoost () {
		PlayerHandler ph = vdmPlayer.gameObject.GetComponent<PlayerHandler> ();
		StartCoroutine (ActivateBoostParticles (ph));
		// Adds 50 boost per call, with no cap shown here, and shows the boost particles for one
		// second.
		ph.currentBoost += 50;
	}

	IEnumerator ActivateBoostParticles (PlayerHandler ph) {
		ph.boostParticles.SetActive (true);
		yield return new WaitForSeconds (1f);
		ph.boostParticles.SetActive (false);
	}
}


/// <summary>
/// Serializable, so the player's record shows and can be edited in the inspector.
/// </summary>
[System.Serializable]
public class RaceCompetitor {
	public Transform competitor;
	public bool 		isPlayer;
	public int			nextWaypointIndex;
	public int			waypointsPassed;
	public int			currentLap;
	public float		lapTime;
	public float		lastLapTime;
	public float		totalRaceTime;
	public bool			finishedRace;
}
