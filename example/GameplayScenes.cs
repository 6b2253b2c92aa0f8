/*
 * The gameplay scenes, built as their scene files hold them. BuildRound makes what every round
 * needs: PlayersList, GameManager with the semaphore, TimeManager, AdManager, GPGSActions, the
 * vehicle camera, the voxel particle system, SimulatorManager with SimpleLevelManager and the
 * levels (named "Level N" as the menu saves SelectedLevelGameObjectName), SceneVehicleSpawner
 * with its starting position, and MenuHandlerGameplay with the gameplay canvas (intro, timer,
 * pause menu) and the game-over canvas (time, best round, magic box, restart). The mode's own
 * set-up then adds its managers to the SimulatorManager object and its labels to the canvas, as
 * VoxelArena does. Managers are created before the objects whose Awake reads them; buttons call
 * the game's methods as their On Click lists do. Missing art is a blank placeholder.
 *
 * RunAndReport plays a built round as a player would: it taps the intro away, lets the round run,
 * prints the HUD, leaves through the pause menu unless the round already ended, and prints the
 * game-over screen.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;
using PicaVoxel;

public static class GameplayScenes {

	public const int Levels = 3;

	// The objects of a round that a mode's set-up wires its managers to.
	public class Round {
		public GameManager gameManager;
		public TimeManager timeManager;
		public MenuHandlerGameplay menus;
		public SimulatorManager simulator;
		public GameObject[] levels;
		public SceneVehicleSpawner spawner;
		public VehicleCameraController vehicleCamera;
		public Camera mainCamera;
		// The gameplay canvas (the HUD) and the game-over canvas.
		public Transform hud;
		public Transform gameOver;
		public Button playButton;
		public Button pauseButton;
		public Button quitButton;
	}

	static Round current;
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	public static void Register () {
		EngineHost.RegisterScene (SceneList.VoxelArena, () => BuildRound (TankScene.TankMode () ? TankScene.Build : VoxelArena));
		EngineHost.RegisterScene (SceneList.Race, () => BuildRound (RaceScene.Build));
		EngineHost.RegisterScene (SceneList.TimeTrial, () => BuildRound (RaceScene.TimeTrial));
		ArenaEndlessScene.Register ();
		EngineHost.RegisterScene (SceneList.Zombies, () => BuildRound (ZombieScene.Build));
		EngineHost.RegisterScene (SceneList.Highway, () => BuildRound (HighwayScene.Build));
		EngineHost.RegisterScene (SceneList.Parking, () => BuildRound (ParkingScene.Build));
		EngineHost.RegisterScene (SceneList.FreeRide, () => BuildRound (null));
	}

	// ---- the round

	public static Round BuildRound (System.Action<Round> mode) {
		Round round = new Round ();
		current = round;

		Vehicles.CreatePlayersList ();
		Obj ("EventSystem", null).Add<EventSystem> ();

		// GameManager with its semaphore, which counts down after the player's car is placed.
		GameManager game = Obj ("GameManager", null).Add<GameManager> ();
		game.globalTimeScale = 1f;
		game.globalTargetFrameRate = 60;
		game.brakeOnStart = true;
		round.gameManager = game;

		round.timeManager = Obj ("TimeManager", null).Add<TimeManager> ();

		Ads ();

		GPGSActions gpgs = Obj ("GPGSActions", null).Add<GPGSActions> ();
		gpgs.lead_ID = "leaderboard_best_score";

		// Cameras: the vehicle camera follows the player's car; the UI camera draws the canvases.
		GameObject cameraObject = Obj ("Main Camera", null);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3 (0f, 5f, -10f);
		round.mainCamera = cameraObject.Add<Camera> ();
		cameraObject.Add<AudioListener> ();
		round.vehicleCamera = cameraObject.Add<VehicleCameraController> ();
		round.vehicleCamera.smoothFollowSettings.distance = 8f;
		round.vehicleCamera.smoothFollowSettings.height = 3f;
		game.vcc = round.vehicleCamera;
		game.mainPlayerCam = round.mainCamera;
		game.uiPlayerCam = Obj ("UI Camera", null).Add<Camera> ();

		Obj ("Voxel Particle System", null).Add<VoxelParticleSystem> ();

		AudioSource music = Obj ("Music", null).Add<AudioSource> ();
		music.clip = Clip ("Gameplay Music", 90f);
		music.loop = true;
		music.gameObject.Add<Soundtracks> ();
		game.endOfLevelSound = Sound ("SoundWin", null, Clip ("Level End", 2f));

		// SimulatorManager picks the saved level among SimpleLevelManager's, so that one wakes first.
		GameObject simulatorObject = Obj ("SimulatorManager", null);
		SimpleLevelManager levelManager = simulatorObject.Add<SimpleLevelManager> ();
		round.simulator = simulatorObject.Add<SimulatorManager> ();
		Transform levelsParent = Obj ("Levels", null).transform;
		round.levels = new GameObject[Levels];
		for (int i = 0; i < Levels; i++) {
			round.levels[i] = Level (levelsParent, i + 1);
		}
		levelManager.levels = round.levels;

		SceneVehicleSpawner spawner = Obj ("SceneVehicleSpawner", null).Add<SceneVehicleSpawner> ();
		spawner.startingPosition = At ("StartingPosition", spawner.transform, new Vector3 (0f, 0.5f, 0f));
		round.spawner = spawner;

		MenuHandlerGameplay menus = Obj ("MenuHandlerGameplay", null).Add<MenuHandlerGameplay> ();
		menus.blastSFX = Clip ("Blast", 1.5f);
		menus.coinsSFX = Clip ("Coins", 0.5f);
		menus.batterySFX = Clip ("Battery", 0.8f);
		round.menus = menus;

		GameplayCanvas (round, gpgs);
		GameOverCanvas (round);

		if (mode != null) {
			mode (round);
		}
		return round;
	}

	// A level: its time limit (LevelTime, switched on by GameManager in the special and survival
	// rounds), its best combo (LevelScore) and its ground.
	static GameObject Level (Transform parent, int number) {
		GameObject level = Obj ("Level " + number, parent);
		LevelTime time = level.Add<LevelTime> ();
		time.timeToComplete = 60f + 30f * (number - 1);
		LevelScore score = level.Add<LevelScore> ();
		score.winScore = 1000f * number;
		score.leaderboardID = "leaderboard_level_" + number;

		GameObject ground = Obj ("Ground", level.transform);
		ground.tag = "MapFloor";
		ground.transform.localPosition = new Vector3 (0f, -0.5f, 0f);
		ground.Add<BoxCollider> ().size = new Vector3 (120f, 1f, 120f);
		return level;
	}

	// The HUD: the semaphore, the timer, the intro (tapped away to start), the pause menu and the
	// label the combo's points show on.
	static void GameplayCanvas (Round round, GPGSActions gpgs) {
		GameManager game = round.gameManager;
		MenuHandlerGameplay menus = round.menus;
		Transform hud = Obj ("Gameplay Canvas", null).transform;
		round.hud = hud;
		menus.gameplayCanvas = hud.gameObject;

		SemaphoreBar semaphore = Obj ("Semaphore", hud).Add<SemaphoreBar> ();
		semaphore.nolight = Art ("Semaphore Off");
		semaphore.onelight = Art ("Semaphore One");
		semaphore.twolights = Art ("Semaphore Two");
		semaphore.threelights = Art ("Semaphore Three");
		semaphore.gameObject.Add<Image> ().sprite = semaphore.nolight;
		semaphore.semaphoreWarm = Sound ("Semaphore Warm", semaphore.transform, Clip ("Beep", 0.3f));
		semaphore.semaphoreGo = Sound ("Semaphore Go", semaphore.transform, Clip ("Go", 0.6f));
		game.semaphore = semaphore;

		GameObject timer = Obj ("Timer", hud);
		Txt ("Time Label", timer.transform, "Time: 00:00");
		timer.Add<TimerUI> ();

		GameObject fade = Obj ("Fade Panel", hud);
		fade.Add<Image> ().color = Color.black;
		fade.SetActive (false);
		game.fadePanel = fade;

		// The points a combo's hit earns, shown for a second by ComboManager.
		GameObject lostPoints = Txt ("Lost Points Label", hud, "").gameObject;
		lostPoints.SetActive (false);
		menus.lostPointsLabel = lostPoints;

		Btn ("Reset", hud, game.ResetCarAtPosition);

		// The intro: GameHowToStart mutes the sound until the player taps to play.
		GameObject howTo = Obj ("How To Start", hud);
		GameHowToStart intro = howTo.Add<GameHowToStart> ();
		intro.levelThumb = Img ("Level Thumb", howTo.transform, Art ("Level Thumb")).gameObject;
		intro.howTo = Txt ("How To", howTo.transform, "Crash into the others, keep your own car in one piece.").gameObject;
		round.playButton = Btn ("Play", howTo.transform, intro.ResetTime, () => howTo.SetActive (false));

		GameObject pauseMenu = Obj ("Pause Menu", hud);
		Txt ("Paused", pauseMenu.transform, "Paused");
		round.pauseButton = Btn ("Pause", hud, menus.PauseGame, () => pauseMenu.SetActive (true));
		Btn ("Resume", pauseMenu.transform, menus.PauseGame, () => pauseMenu.SetActive (false));
		round.quitButton = Btn ("Quit", pauseMenu.transform, gpgs.QuitMatch);
		pauseMenu.SetActive (false);
	}

	// The game-over canvas, shown by GameManager when the round ends: EndGameHelper reveals the
	// round's time, the best round (HighScoreInfo), the magic box and the restart button in turn.
	static void GameOverCanvas (Round round) {
		Transform canvas = Obj ("Game Over Canvas", null).transform;
		round.gameOver = canvas;
		round.menus.gameoverCanvas = canvas.gameObject;

		Txt ("Title", canvas, "Game Over");

		Text time = Txt ("Round Time", canvas, "");
		time.gameObject.Add<DisplayTime> ();

		Text best = Txt ("Best Round", canvas, "");
		HighScoreInfo highScore = best.gameObject.Add<HighScoreInfo> ();
		highScore.highScoreAlert = Txt ("High Score Alert", best.transform, "");
		highScore.highScoreAlert.gameObject.SetActive (false);

		GameObject box = Obj ("Magic Box", canvas);
		MagicBox magicBox = box.Add<MagicBox> ();
		magicBox.platform = Obj ("Platform", box.transform);
		magicBox.platform.Add<Animator> ();
		magicBox.winLabel = Txt ("Total", box.transform, "0").gameObject;
		magicBox.winLabel.Add<DisplayTotal> ();
		magicBox.winLabel.SetActive (false);
		magicBox.looseLabel = Txt ("Lose Label", box.transform, "Better luck next time!").gameObject;

		Button restart = Btn ("Restart", canvas);
		restart.gameObject.Add<LevelReset> ();

		for (int i = 1; i <= 2; i++) {
			GameObject promo = Img ("Cross Promo " + i, canvas, Art ("Cross Promo " + i)).gameObject;
			round.menus.CrossPromos.Add (promo.Add<JSON_CrossPromo> ());
		}

		EndGameHelper steps = canvas.gameObject.Add<EndGameHelper> ();
		steps.stepOne = new GameObject[] { time.gameObject };
		steps.stepTwo = new GameObject[] { best.gameObject };
		steps.stepThree = new GameObject[] { box };
		steps.buttons = new GameObject[] { restart.gameObject };
		foreach (GameObject[] step in new GameObject[][] { steps.stepOne, steps.stepTwo, steps.stepThree, steps.buttons }) {
			foreach (GameObject go in step) {
				go.SetActive (false);
			}
		}
		canvas.gameObject.SetActive (false);
	}

	// ---- the voxel arena

	// VoxelArenaManager and PowerUpManagerVoxel on the SimulatorManager object: the opponent pool
	// waits at the inactive position, opponents come out at the spawn spots in waves, pickups and
	// bombs appear at their spots. ComboManager and the minimap go beside them.
	public static void VoxelArena (Round round) {
		GameObject simulator = round.simulator.gameObject;
		Transform hud = round.hud;

		// The arena is played against the clock, which each crushed opponent winds back.
		foreach (GameObject level in round.levels) {
			level.GetComponent<LevelTime> ().isEnabled = true;
		}

		VoxelArenaManager arena = simulator.Add<VoxelArenaManager> ();
		arena.leaderboardID = "leaderboard_voxel_arena";
		arena.enemyType = VoxelArenaManager.Type.Car;
		arena.totalWaves = 3;
		arena.maxOpponents = 3;
		arena.maxPoolSize = 15;
		arena.spawnDelay = 10;
		arena.spawnPositionsParent = Spots ("Spawn Positions", 6, 30f, 0.5f);
		arena.inactivePosition = At ("Inactive Position", null, new Vector3 (0f, -200f, 0f));

		arena.scoreLabel = Txt ("Score Label", hud, "");
		arena.oppCounterLabel = Txt ("Opponents Label", hud, "");
		arena.dmgCounterLabel = Txt ("Damage Label", hud, "");
		// Active and blank until first used: VoxelArenaManager looks their texts up in Start.
		Text red = Txt ("Red Label", hud, "");
		red.color = Color.red;
		arena.redTextLabel = red.gameObject;
		arena.greenTextLabel = Obj ("Green Label", hud);
		Txt ("Green Text", arena.greenTextLabel.transform, "").color = Color.green;
		arena.playerSlider = Obj ("Player HP", hud).Add<Slider> ();

		MiniMap miniMap = Obj ("MiniMap", hud).Add<MiniMap> ();
		miniMap.blipPrefab = Prefab ("MiniMap Blip", blip => blip.Add<Image> ().color = Color.red);
		arena.minimap = miniMap;

		PowerUpManagerVoxel powerUps = simulator.Add<PowerUpManagerVoxel> ();
		powerUps.spawnDelay = 10;
		powerUps.powerUpLabel = Obj ("Power Up Label", hud);
		Txt ("Text", powerUps.powerUpLabel.transform, "Power up!");
		powerUps.powerUpLabel.SetActive (false);
		powerUps.maxPowerups = 2;
		powerUps.powerPositions = Spots ("Power Up Positions", 4, 15f, 1f);
		powerUps.powerUps = new GameObject[] {
			Prefab ("Boost Pickup", p => Pickup (p).giveBoost = true),
			Prefab ("Repair Pickup", p => Pickup (p).giveHealth = true),
		};
		powerUps.maxHealth = 1;
		powerUps.healthPositions = Spots ("Health Positions", 2, 20f, 1f);
		powerUps.healths = new GameObject[] { Prefab ("Repair Pickup", p => Pickup (p).giveHealth = true) };
		powerUps.maxBombs = 3;
		powerUps.bombSpawnPositions = Spots ("Bomb Positions", 4, 10f, 0.5f);
		powerUps.bombs = new GameObject[] { Prefab ("Bomb", Bomb) };

		// The player's respawn and boost.
		Btn ("Respawn", hud, round.gameManager.ResetVehicleAtSpawnPoint);
		Boost (round);

		// The crash combo: its best shows on the max damage label; a combo slows time and shows the
		// slow-motion camera with its blinking label.
		GameObject maxDamage = Img ("Max Damage", hud, Art ("Label Background")).gameObject;
		Txt ("Text", maxDamage.transform, "");
		GameObject sloMoBackground = Img ("SloMo Background", hud, Art ("SloMo")).gameObject;
		GameObject sloMoText = Txt ("SloMo Text", hud, "SLOW MOTION").gameObject;
		sloMoBackground.SetActive (false);
		sloMoText.SetActive (false);
		GameObject sloMoCamera = Obj ("SloMo Camera", null);
		sloMoCamera.Add<Camera> ();
		SloMoCamUI sloMoUi = sloMoCamera.Add<SloMoCamUI> ();
		sloMoUi.bgImg = sloMoBackground;
		sloMoUi.textLabel = sloMoText;
		sloMoCamera.SetActive (false);
		ComboManager combo = Obj ("ComboManager", null).Add<ComboManager> ();
		combo.timeStepMax = 2f;
		combo.crashSloMoCam = sloMoCamera;
		combo.maxDamageLabel = maxDamage;
	}

	// The nitro button and the boost meter on the HUD.
	public static void Boost (Round round) {
		Transform hud = round.hud;
		NitroUp nitro = Btn ("Nitro", hud).gameObject.Add<NitroUp> ();
		nitro.mainCamera = round.mainCamera;
		nitro.GetComponent<Button> ().onClick.AddListener (nitro.DoSuperBoost);
		Slider boost = Obj ("Boost Meter", hud).Add<Slider> ();
		GameObject fill = new GameObject ("Fill", typeof (RectTransform));
		fill.transform.SetParent (boost.transform);
		fill.Add<Image> ().color = Color.cyan;
		boost.fillRect = (RectTransform)fill.transform;
		boost.gameObject.Add<BoostMeter> ();
	}

	public static PowerUpVoxel Pickup (GameObject root) {
		root.Add<MeshFilter> ();
		root.Add<MeshRenderer> ();
		root.Add<SphereCollider> ().isTrigger = true;
		PowerUpVoxel pickup = root.Add<PowerUpVoxel> ();
		pickup.destroyAfter = true;
		return pickup;
	}

	static void Bomb (GameObject root) {
		PowerUpVoxel bomb = Pickup (root);
		bomb.explode = true;
		bomb.radius = 8f;
		bomb.power = 12000f;
		bomb.explodeParticle = Obj ("Explosion", root.transform);
		bomb.explodeParticle.Add<ParticleSystem> ();
		bomb.explodeParticle.SetActive (false);
	}

	// count spots on a circle of the given radius, children of a parent named name.
	public static Transform Spots (string name, int count, float radius, float height) {
		Transform parent = Obj (name, null).transform;
		for (int i = 0; i < count; i++) {
			float angle = 360f / count * i;
			Vector3 position = Quaternion.Euler (0f, angle, 0f) * new Vector3 (0f, height, radius);
			Transform spot = At (name + " " + (i + 1), parent, position);
			spot.rotation = Quaternion.LookRotation (new Vector3 (-position.x, 0f, -position.z));
		}
		return parent;
	}

	// The ad manager with its helper and the ad unit ids, as every scene holds it.
	public static AdManager Ads () {
		AdManager ads = Obj ("AdManager", null).Add<AdManager> ();
		ads.amh = ads.gameObject.Add<AdManagerHelper> ();
		ads.androidBannerUnitId = "android-banner";
		ads.iosBannerUnitId = "ios-banner";
		ads.androidInterstitialUnitId = "android-interstitial";
		ads.iosInterstitialUnitId = "ios-interstitial";
		ads.androidNativeUnitId = "android-native";
		ads.iosNativeUnitId = "ios-native";
		ads.androidRewardedId = "android-rewarded";
		ads.iosRewardedId = "ios-rewarded";
		return ads;
	}

	// The round's single camera makes way for a rig with the gameplay camera as its child.
	public static void CameraRig (Round round) {
		GameObject single = round.mainCamera.gameObject;
		single.tag = "Untagged";
		single.SetActive (false);
		Object.Destroy (single);
		GameObject rig = Obj ("Camera Rig", null);
		rig.tag = "MainCamera";
		round.vehicleCamera = rig.Add<VehicleCameraController> ();
		round.vehicleCamera.smoothFollowSettings.distance = 8f;
		round.vehicleCamera.smoothFollowSettings.height = 3f;
		round.mainCamera = Obj ("Gameplay Camera", rig.transform).Add<Camera> ();
		round.mainCamera.gameObject.Add<AudioListener> ();
		round.gameManager.vcc = round.vehicleCamera;
		round.gameManager.mainPlayerCam = round.mainCamera;
	}

	// ---- the example's run of a round

	// Plays the round the last scene load built, if the active scene is one: taps Play, runs
	// seconds of game time and prints the HUD; then, unless the round has ended by itself, leaves
	// it through the pause menu, and prints the game-over screen once it has shown.
	public static void RunAndReport (float seconds) {
		Round round = current;
		if (round == null || round.gameManager == null) {
			return;
		}
		// The intro is tapped once the scene has started (GameManager.Start clears inGame).
		EngineHost.Frame ();
		if (round.playButton != null && round.playButton.gameObject.activeInHierarchy) {
			EngineHost.Click (round.playButton);
		}
		EngineHost.RunSeconds (seconds);
		Print ("Round after " + seconds + " s", round.hud);

		if (round.gameManager.inGame) {
			EngineHost.Click (round.pauseButton);
			EngineHost.Frame ();
			EngineHost.Click (round.quitButton);
		}
		// GameManager shows the game-over canvas; EndGameHelper reveals it over four seconds.
		EngineHost.RunSeconds (5f);
		Print ("Round over", round.gameOver);
	}

	static void Print (string title, Transform canvas) {
		System.Console.WriteLine ();
		System.Console.WriteLine ("== " + title + " ==");
		System.Console.WriteLine ("Scene: " + SceneManager.GetActiveScene ().name);
		if (canvas == null || !canvas.gameObject.activeInHierarchy) {
			return;
		}
		foreach (Text label in canvas.GetComponentsInChildren<Text> ()) {
			if (label.enabled && !string.IsNullOrEmpty (label.text) && label.GetComponentInParent<Button> () == null) {
				System.Console.WriteLine ("  " + label.gameObject.name + ": " + label.text);
			}
		}
		foreach (Slider slider in canvas.GetComponentsInChildren<Slider> ()) {
			System.Console.WriteLine ("  " + slider.gameObject.name + ": " + slider.value + "/" + slider.maxValue);
		}
	}

	// ---- building blocks

	// Adds a component as a scene or prefab file holds it: Unity gives each serialized field of an
	// array, list, string or serializable class type a value, empty where the file holds none.
	public static T Add<T> (this GameObject go) where T : Component {
		T component = go.AddComponent<T> ();
		if (component is MonoBehaviour) {
			Serialized (component, 0);
		}
		return component;
	}

	static void Serialized (object obj, int depth) {
		foreach (FieldInfo field in obj.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
			if (field.IsInitOnly || field.IsDefined (typeof (System.NonSerializedAttribute), false) || field.GetValue (obj) != null) {
				continue;
			}
			System.Type type = field.FieldType;
			if (type == typeof (string)) {
				field.SetValue (obj, "");
			} else if (type.IsArray && type.GetArrayRank () == 1) {
				field.SetValue (obj, System.Array.CreateInstance (type.GetElementType (), 0));
			} else if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>)) {
				field.SetValue (obj, System.Activator.CreateInstance (type));
			} else if (depth < 7 && type.IsClass && !typeof (Object).IsAssignableFrom (type)
				&& type.IsDefined (typeof (System.SerializableAttribute), false) && type.GetConstructor (System.Type.EmptyTypes) != null) {
				object value = System.Activator.CreateInstance (type);
				Serialized (value, depth + 1);
				field.SetValue (obj, value);
			}
		}
	}

	// The prefab of that name, made once (as an asset is) and again after the host's Reset.
	public static GameObject Prefab (string name, System.Action<GameObject> build) {
		GameObject prefab;
		if (!prefabs.TryGetValue (name, out prefab) || prefab == null) {
			prefab = EngineHost.Prefab (name, build);
			prefabs[name] = prefab;
		}
		return prefab;
	}

	public static GameObject Obj (string name, Transform parent = null, bool active = true) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		go.SetActive (active);
		return go;
	}

	public static Transform At (string name, Transform parent, Vector3 position) {
		Transform t = Obj (name, parent).transform;
		t.position = position;
		return t;
	}

	public static Text Txt (string name, Transform parent, string text) {
		Text label = Obj (name, parent).Add<Text> ();
		label.text = text;
		return label;
	}

	public static Image Img (string name, Transform parent, Sprite sprite) {
		Image image = Obj (name, parent).Add<Image> ();
		image.sprite = sprite;
		return image;
	}

	public static Button Btn (string name, Transform parent, params UnityAction[] onClick) {
		GameObject go = Obj (name, parent);
		go.Add<Image> ();
		Button button = go.Add<Button> ();
		foreach (UnityAction call in onClick) {
			button.onClick.AddListener (call);
		}
		Txt ("Text", go.transform, name);
		return button;
	}

	public static AudioSource Sound (string name, Transform parent, AudioClip clip) {
		AudioSource source = Obj (name, parent).Add<AudioSource> ();
		source.clip = clip;
		source.playOnAwake = false;
		return source;
	}

	public static Sprite Art (string name) {
		Sprite sprite = new Sprite ();
		sprite.name = name;
		return sprite;
	}

	public static AudioClip Clip (string name, float length) {
		return AudioClip.Create (name, (int)(length * 44100), 1, 44100, false);
	}
}
