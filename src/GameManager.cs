/*
 * Drives a single gameplay round. Start loads the saved game mode and timer flags, SetPlayerReady
 * runs the start-light countdown, and EndGame closes the round. Progress is kept in PlayerPrefs
 * under keys built from PlayersList's prefix: coins, best round cash, unlock counts, loss counts
 * and per-level stars. The menu's saved "SceneIndex" and "SelectedLevelGameObjectName" decide
 * which level those keys name. A win awards stars from saved thresholds and unlocks one level,
 * while a fail pays out coins from whichever mode manager is present and freezes audio and
 * physics. Other methods reset or respawn the player's vehicle, aim and fire its turret, and
 * briefly slow time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class GameManager : ALRORIOSingleton<GameManager> {

	[Header ("Game State")]
	public bool inGame;
	/// <summary>
	/// When true, SetPlayerReady hides the start lights and releases the brake at once instead of
	/// counting down.
	/// </summary>
	public bool skipSemaphore;
	/// <summary>
	/// Loaded in Start from the saved "SelectedGameType" and passed to PlayersList to build the
	/// active player list.
	/// </summary>
	public int gameModeIndex;
	
	[Header ("Global Variables")]
	public bool shakeWhenFire;
	/// <summary>
	/// The time scale ResetTime restores after a slow-motion burst.
	/// </summary>
	public float globalTimeScale;
	public int globalTargetFrameRate;
	/// <summary>
	/// Cleared by EndRespawnProcedure a quarter second after that coroutine starts.
	/// </summary>
	public bool playerRespawning;
	

	[Header ("Reference Manager")]
	public GameObject playerObject;
	public SemaphoreBar semaphore;
	public GameObject fadePanel;

	[Header ("EDY Settings")]
	public VehicleCameraController vcc;
	/// <summary>
	/// Cleared when the start lights finish or are skipped.
	/// </summary>
	public bool brakeOnStart = true;
	public int lowDistance = 120;
		
	public int highDistance = 300;

	[Header ("FPS Settings")]
	public Camera mainPlayerCam;
	public Camera uiPlayerCam;

	[Header ("Sound Settings")]
	public AudioSource endOfLevelSound;

	// Use this for initialization
	void Start () {

		// Within this class only RacingStartDelayed sets this true, and EndGame does nothing until
		// it is true.
		this.inGame = false;

		string isSpecial = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial");
		string isSurvival = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "isSurvival");

		// Either saved flag set to "Yes" by the arena survival or special menu entries turns on
		// the current level's LevelTime component.
		if (isSpecial == "Yes" || isSurvival == "Yes") {
			SimulatorManager.I.currentActiveLevel.GetComponent <LevelTime>().isEnabled = true;
		}
			
		Application.targetFrameRate = this.globalTargetFrameRate;

		this.gameModeIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "SelectedGameType");
		Debug.Log("GameManager: Game Mode Index: " + this.gameModeIndex);

		PlayersList.Instance.CreateActivePlayerListByMode(this.gameModeIndex);

	}

	public void AddScore(int amount) {
		

	}


	public Vector3 getCurrentPlayerTransformPosition(GameObject player) {
		
		return player.transform.position;

	}

	public Quaternion getCurrentPlayerTransformRotation(GameObject player) {

		return player.transform.rotation;
	}

	/// <summary>
	/// Ends the game.
	/// </summary>
	/// <param name="status">Status, either 'Win' or 'Fail'.</param>
	public void EndGame(string status) {
		// The inGame guard means only the first call in a round acts, so any later win or fail
		// report is ignored.
		if (!this.inGame) {
			return;
		}
		this.inGame = false;



		if(playerObject.GetComponent<VehicleController>()!=null)
			playerObject.GetComponent<VehicleController>().enabled = false;

		// The coroutine runs up to its first yield right here. The win branch has no yield, so it
		// finishes before the stars and unlock steps below. The fail branch does all its
		// bookkeeping now, and only its final log waits a second.
		StartCoroutine(this.EndGameDelayed(status));

		MenuHandlerGameplay.Instance.DisableMenu(MenuHandlerGameplay.Instance.gameplayCanvas);


		// Any status other than "Win" or "Fail" still stops the vehicle and hides the gameplay
		// canvas, but shows no game-over menu.
		if (status == "Win") {

			this.ProcessStarsData ();
			SetUnlockedLevelCount ();

		} else if (status == "Fail") {

		}
	}

	void SetUnlockedLevelCount () {

		// The per-level passOnce flag lets the unlock count grow only once per level name. A first
		// win moves it from 4 to 5, and a second win of the same level leaves it at 5.
		int isPassedOnce = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "passOnce_" + SimulatorManager.I.currentLevelName);

		if (isPassedOnce == 0) {
			
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "passOnce_" + SimulatorManager.I.currentLevelName, 1);

			int unlockedLevelCount = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "unlockedLevelCount");
			int newUnlockedLevelCount = unlockedLevelCount + 1;
			Debug.Log ("Unlock count: " + newUnlockedLevelCount);
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "unlockedLevelCount", newUnlockedLevelCount);

		}
	
	}

	IEnumerator EndGameDelayed(string status) {
		if (status == "Win") {
			MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gameoverCanvas);
			// The game-over box shows the crash damage total from RoundScore, which is 0 when no
			// ArenaManager exists.
			MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<MagicBox>(true).DisplayScore(this.RoundScore());
		} else if (status == "Fail") {
			if (TankArenaManager.Instance != null) {
				TankArenaManager.Instance.EndTankGame();
			}

			// Expects the "Level N" form the menu saves and takes the part after the first space:
			// "Level 3" gives "3".
			string currentLevel = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");
			string[] result = currentLevel.Split(' ');
			string levelNum = result[1];

			string keyTimesLost = PlayersList.Instance.getPrefsPrefix() + "_level_" + levelNum + "_timesLost";
			int timesLost = PlayerPrefs.GetInt(keyTimesLost);
			timesLost++;
			PlayerPrefs.SetInt(keyTimesLost, timesLost);

			int totalGameScore = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "PlayerCoins");
			int newTotalGameScore = totalGameScore;

			// The first mode in this order that matches sets the payout. The best-round ladder
			// below repeats the same order, so the two must change together. Example: a highway
			// distance of 250 with 2 characters hit pays 250 + 200 = 450.
			if (SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>() != null) {
				newTotalGameScore = totalGameScore
				+ SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>().totalDamage;
			} else if (SimulatorManager.I.gameObject.GetComponent<VoxelFpsManager>() != null) {
				
				// Each defeated opponent is worth 100.
				newTotalGameScore = totalGameScore
					+ VoxelFpsManager.Instance.deadOpponentCount * 100;
			} else if (SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>() != null) {

				newTotalGameScore = totalGameScore
					+ SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().roundScore;
			} else if (RacingManager.Instance !=null) {

				newTotalGameScore = totalGameScore
					+ RacingManager.Instance.cashThisRace;
			} else if (HighwayManager.I != null) {

				newTotalGameScore = totalGameScore
					+ (int)(HighwayManager.I.distancePassed + HighwayManager.I.charsHit * 100);
			} else if (SpeedParkingManager.Instance != null) {


				// if did not hit obstacles only
				if (!SpeedParkingManager.Instance.endByBumps) {
					newTotalGameScore = totalGameScore
					+ SpeedParkingManager.Instance.coinsCollected;

					int prefsTotalGameStars = 0;
					if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_totalGameStars")) {
						prefsTotalGameStars = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_totalGameStars");
					} else {
						prefsTotalGameStars = 0;
					}

					int prefsStarsForThisLevel = 0;
					if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_starsForLevel_" + SpeedParkingManager.Instance.levelNumber)) {
						prefsStarsForThisLevel = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_starsForLevel_" + SpeedParkingManager.Instance.levelNumber);
					} else {
						prefsStarsForThisLevel = 0;
					}

					int coinsCollected = SpeedParkingManager.Instance.coinsCollected;
					// Stars equal coins collected, capped at 3.
					if (coinsCollected > 3) {
						coinsCollected = 3;
					}

					// Only the gain over the level's saved stars is added to the total. With 1
					// saved and 5 collected, the coins cap to 3, 2 is added to the total and 3 is
					// saved for the level. Collecting 1 later changes nothing.
					if (coinsCollected > prefsStarsForThisLevel) {
						// calculate new stars
						int newStarsForThisGame = coinsCollected - prefsStarsForThisLevel;
						prefsTotalGameStars += newStarsForThisGame;
						Debug.Log("Setting new total game stars: " + prefsTotalGameStars);
						PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_totalGameStars", prefsTotalGameStars);

						prefsStarsForThisLevel += newStarsForThisGame;
						Debug.Log("Setting new level stars: " + prefsStarsForThisLevel);
						PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "_starsForLevel_" + SpeedParkingManager.Instance.levelNumber, prefsStarsForThisLevel);
					}
				}

			}

			// Written even when no mode matched; in that case the saved coins are rewritten
			// unchanged.
			PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "PlayerCoins", newTotalGameScore);

			int roundGameScore = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "BestRoundCash");
			int thisRoundScore = 0;

			if (SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>() != null) {
				thisRoundScore = SimulatorManager.I.gameObject.GetComponent<VoxelArenaManager>().totalDamage;
			} else if (SimulatorManager.I.gameObject.GetComponent<VoxelFpsManager>() != null) {

				thisRoundScore = VoxelFpsManager.Instance.deadOpponentCount * 100;
			} else if (SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>() != null) {

				thisRoundScore = SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().roundScore;
			} else if (RacingManager.Instance != null) {

				thisRoundScore = RacingManager.Instance.cashThisRace;
			} else if(HighwayManager.I != null) {
			
				thisRoundScore = (int)(HighwayManager.I.distancePassed + HighwayManager.I.charsHit * 100);

				}  else if (SpeedParkingManager.Instance != null) {

				// Unlike the payout, parking counts its coins here even when the run ended by
				// bumps.
				thisRoundScore = SpeedParkingManager.Instance.coinsCollected;
			}

			Debug.Log("Prefs round score: " + roundGameScore + ", This Round score: " + thisRoundScore);
			// Saved only when strictly higher, so a tie keeps the old best.
			if (thisRoundScore > roundGameScore) {
				PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "BestRoundCash", thisRoundScore);
			}

			MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gameoverCanvas);


			AudioSource[] allSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach (AudioSource audio in allSources)
			{
				// Silences every audio source except those with a Soundtracks component and the
				// object named "SoundWin".
				if (audio.GetComponent<Soundtracks>() == null && audio.gameObject.name != "SoundWin") {
					audio.enabled = false;
				}
			}

			Rigidbody[] allbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			foreach(Rigidbody singlebody in allbodies) {
				// Making every rigidbody kinematic freezes all physics in the scene behind the
				// game-over menu.
				singlebody.isKinematic = true;
			}

			yield return new WaitForSeconds(1f);
			Debug.Log("Delayed FAIL");

		}
	}

	public void DeductCoins() {
	}

	public void DeductRings() {

	}

	public void ProcessStarsData() {
		// The level's thresholds, saved by its StarsManager when its button was clicked.
		if (PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "starTimesData_" + this.StarsLevel())) {
			// Speed runs first, and the score check then compares against the stars just saved.
			// The level therefore ends up with the highest of its old count, the time stars and
			// the score stars.
			this.ProcessStarsSpeed();
			this.ProcessStarsScore();
		}
	}

	private void ProcessStarsSpeed() {
		int stars = this.StarsEarned("starTimesData_", TimeManager.I.timer, -1);
		// A slower round never lowers the saved stars; the count is only raised.
		if (stars > this.LevelStars()) {
			this.setNewStarsTime(stars);
		}
	}

	private void ProcessStarsScore() {
		int stars = this.StarsEarned("starScoreData_", this.RoundScore(), 1);
		if (stars > this.LevelStars()) {
			this.setNewStarsScore(stars);
		}
	}

	// The level the menu started ("Level N"), under which its thresholds and stars are saved.
	string StarsLevel() {
		return PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex");
	}

	int LevelStars() {
		return PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + this.StarsLevel() + "_currentLevelStars");
	}

	// How many of the level's "one,two,three" star thresholds the value reaches: a time at or
	// under them (sign -1), a score at or over them (sign 1).
	int StarsEarned(string data, float value, int sign) {
		int stars = 0;
		foreach (string threshold in PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + data + this.StarsLevel()).Split(',')) {
			// Multiplying both sides by the sign flips the comparison for times. Example:
			// thresholds "60,45,30" and a time of 40 give -40 >= -60 and -40 >= -45 but not -40 >=
			// -30, so 2 stars. Every entry must parse as an integer.
			if (sign * value >= sign * int.Parse(threshold)) {
				stars++;
			}
		}
		return stars;
	}

	// The round's score: in a crash level, the damage done to its three opponents.
	int RoundScore() {
		ArenaManager arena = FindObjectOfType<ArenaManager>();
		if (arena == null) {
			return 0;
		}
		return arena.ai1.currentDamage + arena.ai2.currentDamage + arena.ai3.currentDamage;
	}

	/// <summary>
	/// Score stars and time stars share one saved key per level, so both setters overwrite the same
	/// value.
	/// </summary>
	public void setNewStarsScore(int newStarsForThisLevel) {
		string sprefsIndex = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex");
		PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + sprefsIndex + "_currentLevelStars", newStarsForThisLevel);
	}

	public void setNewStarsTime(int newStarsForThisLevel) {
		string sprefsIndex = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "SceneIndex");
		PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + sprefsIndex + "_currentLevelStars", newStarsForThisLevel);
	}

	public void ResetCarToLastCheckpoint() {

	}

	IEnumerator EndRespawnProcedure() {

		yield return new WaitForSeconds(0.25f);
		playerRespawning = false;

	}

	public void StartDelayed() {
		RacingManager.Instance.ShowKinematicCamera(false);

		// The round becomes active only after RacingManager's start delay, and EndGame ignores
		// calls made during that delay.
		StartCoroutine(RacingStartDelayed(RacingManager.Instance.racingStartDelay));
	}

	IEnumerator RacingStartDelayed (float f) {

		yield return new WaitForSeconds (f);

		GameManager.I.inGame = true;
	}

	public void SetPlayerReady() {

		if (!this.skipSemaphore) {
			StartCoroutine(this.SemaphoreGO());
		} else {
			this.semaphore.gameObject.SetActive(false);
			this.brakeOnStart = false;
		}
	}

	IEnumerator SemaphoreGO () {
		// When a racing delay is set, the lights wait it out first. The sequence then takes four
		// more seconds: one per light and one before hiding.
		if(RacingManager.Instance && RacingManager.Instance.racingStartDelay>0)
		yield return new WaitForSeconds(RacingManager.Instance.racingStartDelay);

		yield return new WaitForSeconds(1.0f);

		this.semaphore.currentlight.sprite = this.semaphore.onelight;

		// The source is enabled before Play so the beep sounds even if the source was left
		// disabled.
		this.semaphore.semaphoreWarm.GetComponent<AudioSource>().enabled = true;
		this.semaphore.semaphoreWarm.Play ();

			

		yield return new WaitForSeconds(1.0f);
		this.semaphore.currentlight.sprite = this.semaphore.twolights;

		this.semaphore.semaphoreWarm.GetComponent<AudioSource>().enabled = true;
		this.semaphore.semaphoreWarm.Play ();

		yield return new WaitForSeconds(1.0f);
		this.semaphore.currentlight.sprite = this.semaphore.threelights;

		this.semaphore.semaphoreGo.GetComponent<AudioSource>().enabled = true;
		this.semaphore.semaphoreGo.Play ();

		yield return new WaitForSeconds(1.0f);

		this.semaphore.gameObject.SetActive(false);
		// The brake is released last, after the third light's one-second hold.
		this.brakeOnStart = false;
	}

	public void ResetCarAtPosition() {

		// Outside a race, the car returns to the spawner's start transform.
		if(!RacingManager.Instance) {

		playerObject.GetComponent<VehicleController>().ResetVehicle();
		playerObject.transform.position = SceneVehicleSpawner.Instance.startingPosition.position;
		playerObject.transform.rotation = SceneVehicleSpawner.Instance.startingPosition.rotation;
		}

		if(RacingManager.Instance) {

			playerObject.GetComponent<VehicleController>().ResetVehicle();
			// Puts the car on the waypoint before the one it is heading to, lifted 2 units. A next
			// index of 5 uses child 4, and 0 clamps to child 0.
			int position = RacingManager.Instance.player.nextWaypointIndex - 1;
			if (position < 0) {
				position = 0;
			}

			Transform waypoints = RacingManager.Instance.racingWaypoints;

			playerObject.transform.position = waypoints.GetChild(position).transform.position + new Vector3(0, 2, 0);
			playerObject.transform.rotation = waypoints.GetChild(position).transform.rotation;
		}
	}

	public void ResetVehicleAtSpawnPoint () {

		StartCoroutine(RespawnVehiclePosition());
	}

	IEnumerator RespawnVehiclePosition() {
		VoxelArenaManager vam = SimulatorManager.I.GetComponent<VoxelArenaManager>();

		// Counts down 3, 2, 1 on the arena's red label, one second each, before moving the car.
		// The label is toggled off and on between steps.
		Text text = vam.redTextLabel.GetComponentInChildren<Text>();
		text.text = "Respawn in 3 sec...";
		vam.redTextLabel.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		vam.redTextLabel.SetActive(false);

		text.text = "Respawn in 2 sec...";
		vam.redTextLabel.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		vam.redTextLabel.SetActive(false);

		text.text = "Respawn in 1 sec...";
		vam.redTextLabel.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		vam.redTextLabel.SetActive(false);

		// Both velocities are zeroed first so the car does not carry its old motion into the spawn
		// point.
		playerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		playerObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		playerObject.transform.position = SceneVehicleSpawner.Instance.startingPosition.position;
		playerObject.transform.localEulerAngles = SceneVehicleSpawner.Instance.startingPosition.eulerAngles;
	

	}

	public void AimClosestTarget() {

		// Uses whatever object FindGameObjectWithTag returns for this tag; no distances are
		// compared.
		GameObject target = GameObject.FindGameObjectWithTag("OtherPlayerCar");

		playerObject.GetComponent<PlayerHandler>().tankTurret.target = target.transform;
	}

	public void FireTankShell() {

		playerObject.GetComponent<PlayerHandler>().tsf.FireProjectile();
	}

	public void SloMo (GameObject g) {
		StartCoroutine(ResetTime(g));
	}

	IEnumerator ResetTime (GameObject g)
	{
		Time.timeScale = 0.5f;

		// WaitForSeconds runs on scaled time, so at half speed this half-second lasts about one
		// real second.
		yield return new WaitForSeconds (0.5f);
		// Restores the configured global scale, not the scale that was in effect before the call.
		Time.timeScale = GameManager.I.globalTimeScale;
	
	}
}
