/*
 * The arena scenes whose cars break up part by part, built as their scene files hold them on the
 * round GameplayScenes.BuildRound makes.
 *
 * The endless arena (endless, survival and tank hunt, as the menu saves isSurvival and isSpecial):
 * ArenaEndlessManager, PowerUpManager and EndlessManager on the SimulatorManager object, the
 * opponents' spawn points, the camera configs of the normal and the hunt view, the HUD's counters,
 * the player's health slider and the notification and repair labels, and the intro's title. The
 * power-ups and coins wait under an inactive holder until PowerUpManager places them at their
 * spots; EndlessManager's pickup is the boost power-up, which ShowPath on the player's car points
 * the way to. A tank plays with the tank scene's controls over a nitro and boost meter.
 *
 * The crash levels (one scene each): ArenaManager with three opponents placed in the arena and
 * their sliders. The crash arena: ArenaHandler's intro, which spawns its three opponents on
 * shuffled spawn points; its camera is a rig tagged MainCamera with the gameplay camera as its
 * child, and an intro camera looks on until the handover.
 *
 * The cars: the player's car has DamageManager with DetachablePart parts and EVP.VehicleDamage
 * over its painted body; the second car of the catalogue is deformed instead (its damage counts
 * against maxDamage); a tank carries the tank scene's turret, tagged Turret. An opponent has
 * DamageManager with DetachablePartAI parts, VehicleDamageAI, SAICSmartAICar and a name tag, and
 * in the endless arena a HealthBar_AI over it.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using EVP;

public static class ArenaEndlessScene {

	public const int PlayerParts = 12;
	public const int OpponentParts = 8;

	static readonly string[] partNames = {
		"Bumper Front", "Bumper Rear", "Hood", "Trunk", "Door FL", "Door FR", "Door RL", "Door RR",
		"Fender FL", "Fender FR", "Fender RL", "Fender RR"
	};
	static readonly string[] opponentNames = { "Coupe", "Pickup", "Van", "Buggy" };

	public static void Register () {
		EngineHost.RegisterScene (SceneList.ArenaEndless, () => GameplayScenes.BuildRound (Build));
		EngineHost.RegisterScene (SceneList.Crash, () => GameplayScenes.BuildRound (CrashArena));
		for (int n = 1; n <= SceneList.CrashLevels; n++) {
			EngineHost.RegisterScene (SceneList.CrashLevelPrefix + n, () => GameplayScenes.BuildRound (CrashLevel));
		}
	}

	// ---- the endless arena

	public static void Build (GameplayScenes.Round round) {
		GameObject simulator = round.simulator.gameObject;
		Transform hud = round.hud;
		int cars = PlayerCars ("Arena", true);

		ArenaEndlessManager arena = simulator.Add<ArenaEndlessManager> ();
		arena.overridePlayerData = true;
		arena.velocityAdd = 1f;
		arena.looseAdd = 2f;
		arena.breakAdd = 3f;
		arena.survivalLID = "leaderboard_arena_survival";
		arena.huntLID = "leaderboard_tank_hunt";
		arena.specialModeMaxOpponents = 1;

		Transform configs = GameplayScenes.Obj ("Camera Configs", null).transform;
		arena.normalCamSettings = CamConfig ("Normal Cam Settings", configs, 8f, 20f);
		arena.huntCamSettings = CamConfig ("Hunt Cam Settings", configs, 14f, 35f);

		arena.oppCounterLabel = GameplayScenes.Txt ("Opponents Label", hud, "");
		arena.dmgCounterLabel = GameplayScenes.Txt ("Cash Label", hud, "");
		arena.playerSlider = GameplayScenes.Obj ("Player HP", GameplayScenes.Obj ("Player Health", hud).transform).Add<Slider> ();
		arena.notificationLabel = Label ("Notification", hud);
		arena.repairLabel = Label ("Repair Label", hud);

		GameHowToStart intro = round.playButton.GetComponentInParent<GameHowToStart> ();
		arena.loadingTitleLabel = GameplayScenes.Txt ("Title", intro.transform, "ARENA ENDLESS READY");
		arena.loadingHowToLabel = intro.howTo.GetComponent<Text> ();
		arena.loadingHowToLabel.text = "Crash the opponents apart, part by part, and keep your own car in one piece.";

		// Each car of the catalogue meets the opponents up to four past its own index.
		arena.spawnPositions = GameplayScenes.Spots ("Opponent Spawn Positions", 6, 40f, 0.5f);
		arena.opponentCars = new GameObject[cars + 3];
		for (int i = 0; i < arena.opponentCars.Length; i++) {
			string name = "Arena " + opponentNames[i % opponentNames.Length];
			arena.opponentCars[i] = GameplayScenes.Prefab (name, root => Opponent (root, true));
		}

		PowerUpManager powerUps = simulator.Add<PowerUpManager> ();
		powerUps.spawnDelay = 10;
		powerUps.powerUpLabel = Label ("Power Up Label", hud);
		powerUps.spawnPositions = GameplayScenes.Spots ("Power Up Positions", 6, 20f, 1f);
		powerUps.coinSpawnPositions = GameplayScenes.Spots ("Coin Positions", 8, 28f, 1f);
		Transform pickups = GameplayScenes.Obj ("Pickups", null).transform;
		powerUps.powerUps = new GameObject[] {
			Pickup ("Repair Power Up", pickups, p => p.giveHealth = true),
			Pickup ("Boost Power Up", pickups, p => p.giveBoost = true),
			Pickup ("Explosion Power Up", pickups, p => p.explode = true),
			Pickup ("Strength Power Up", pickups, p => p.giveStrength = true),
		};
		powerUps.coins = new GameObject[4];
		for (int i = 0; i < powerUps.coins.Length; i++) {
			powerUps.coins[i] = Pickup ("Coin " + (i + 1), pickups, p => {
				p.isCoin = true;
				p.coinValue = 50;
			});
		}
		pickups.gameObject.SetActive (false);

		simulator.Add<EndlessManager> ().pickupObject = powerUps.powerUps[1];

		if (TankScene.TankMode ()) {
			GameplayScenes.Boost (round);
			TankScene.Controls (round);
		}
	}

	static GameObject CamConfig (string name, Transform parent, float distance, float angleX) {
		CamHelper config = GameplayScenes.Obj (name, parent).Add<CamHelper> ();
		config.distance = distance;
		config.angleX = angleX;
		return config.gameObject;
	}

	// A label shown for a moment: hidden, its text on a child.
	static GameObject Label (string name, Transform hud) {
		GameObject label = GameplayScenes.Txt (name, hud, "").gameObject;
		label.SetActive (false);
		return label;
	}

	static GameObject Pickup (string name, Transform parent, System.Action<PowerUp> kind) {
		GameObject go = GameplayScenes.Obj (name, parent);
		go.Add<MeshFilter> ();
		go.Add<MeshRenderer> ();
		go.Add<SphereCollider> ().isTrigger = true;
		kind (go.Add<PowerUp> ());
		return go;
	}

	// ---- the crash levels

	public static void CrashLevel (GameplayScenes.Round round) {
		Transform hud = round.hud;
		PlayerCars ("Crash", false);

		ArenaManager arena = GameplayScenes.Obj ("ArenaManager", null).Add<ArenaManager> ();
		arena.playerSlider = GameplayScenes.Obj ("Player HP", hud).Add<Slider> ();
		arena.notificationLabel = Label ("Notification", hud);
		Slider[] sliders = new Slider[3];
		DamageManager[] opponents = new DamageManager[3];
		for (int i = 0; i < 3; i++) {
			sliders[i] = GameplayScenes.Obj ("Opponent " + (i + 1) + " HP", hud).Add<Slider> ();
			GameObject prefab = GameplayScenes.Prefab ("Crash " + opponentNames[i], root => Opponent (root, false));
			Vector3 position = Quaternion.Euler (0f, 120f * i, 0f) * new Vector3 (0f, 0.5f, 25f);
			opponents[i] = ((GameObject)Object.Instantiate (prefab, position, Quaternion.LookRotation (new Vector3 (-position.x, 0f, -position.z)))).GetComponent<DamageManager> ();
		}
		arena.ai1 = opponents[0];
		arena.ai2 = opponents[1];
		arena.ai3 = opponents[2];
		arena.ai1slider = sliders[0];
		arena.ai2slider = sliders[1];
		arena.ai3slider = sliders[2];
	}

	// ---- the crash arena

	public static void CrashArena (GameplayScenes.Round round) {
		Transform hud = round.hud;
		PlayerCars ("Crash", false);

		GameplayScenes.CameraRig (round);

		ArenaHandler handler = GameplayScenes.Obj ("ArenaHandler", null).Add<ArenaHandler> ();
		handler.countDownTimer = 5;
		handler.introCamera = GameplayScenes.At ("Intro Camera", null, new Vector3 (0f, 30f, -40f)).gameObject.Add<Camera> ();
		handler.introCamera.transform.LookAt (Vector3.zero);
		handler.aiCar = new GameObject[3];
		for (int i = 0; i < handler.aiCar.Length; i++) {
			handler.aiCar[i] = GameplayScenes.Prefab ("Crash " + opponentNames[i], root => Opponent (root, false));
		}
		Transform spawns = GameplayScenes.Spots ("AI Spawn Positions", 4, 30f, 0.5f);
		handler.aiSpawn = new Transform[spawns.childCount];
		for (int i = 0; i < spawns.childCount; i++) {
			handler.aiSpawn[i] = spawns.GetChild (i);
		}
		handler.controllerHUD = GameplayScenes.Obj ("Controller HUD", hud);
		GameplayScenes.Btn ("Throttle", handler.controllerHUD.transform);
		GameplayScenes.Btn ("Steer", handler.controllerHUD.transform);
		GameObject skip = GameplayScenes.Btn ("Skip Intro", hud, handler.SkipIntro).gameObject;
		skip.GetComponent<Button> ().onClick.AddListener (() => skip.SetActive (false));
	}

	// ---- the cars

	// The player entries of the catalogue this scene drives: its cars (the second one deformed)
	// and its tanks (the second one with the laser, as in the catalogue). Gives the number of cars.
	static int PlayerCars (string scene, bool guide) {
		int cars = 0, tanks = 0;
		foreach (PlayerSettings entry in PlayersList.Instance.player) {
			if (entry.type == ModeSettings.Type.Car) {
				bool deform = cars++ == 1;
				entry.prefab = GameplayScenes.Prefab (scene + (deform ? " Deform Car" : " Car"), root => PlayerCar (root, deform, guide));
			} else if (entry.type == ModeSettings.Type.Tank) {
				bool laser = tanks++ == 1;
				entry.prefab = GameplayScenes.Prefab (scene + (laser ? " Heavy Tank" : " Tank"), root => {
					PlayerCar (root, false, guide);
					TankScene.PlayerTank (root, laser);
				});
			}
		}
		return cars;
	}

	static void PlayerCar (GameObject root, bool deform, bool guide) {
		root.tag = "Player";
		Body (root);
		VehicleController controller = root.Add<VehicleController> ();
		controller.centerOfMass = Vehicles.Child ("CoM", root.transform, new Vector3 (0f, -0.2f, 0f)).transform;
		root.Add<PlayerHandler> ().boostParticles = Vehicles.Particle ("Boost Particles", root.transform);

		// The paint goes on the body mesh VehicleDamage lists.
		GameObject body = Vehicles.Child ("Body", root.transform, Vector3.zero);
		MeshFilter mesh = body.Add<MeshFilter> ();
		body.Add<MeshRenderer> ().sharedMaterial = new Material (Shader.Find ("3DAutosports/Car Paint"));
		VehicleDamage damage = root.Add<VehicleDamage> ();
		damage.minVelocity = 4f;
		damage.meshes = new MeshFilter[] { mesh };

		DamageManager manager = Damage (root, false, PlayerParts);
		manager.useDeform = deform;
		manager.maxDamage = deform ? 300 : 1000;

		if (guide) {
			ShowPath path = root.Add<ShowPath> ();
			path.line = root.Add<LineRenderer> ();
			path.line.enabled = false;
			path.agent = root.Add<NavMeshAgent> ();
			path.agent.enabled = false;
		}
	}

	static void Opponent (GameObject root, bool healthBar) {
		root.tag = "OtherPlayerCar";
		Body (root);
		SAICSmartAICar ai = root.Add<SAICSmartAICar> ();
		ai.COM = Vehicles.Child ("COM", root.transform, new Vector3 (0f, -0.2f, 0f)).transform;
		ai.navigator = root.Add<NavMeshAgent> ();
		ai.engineTorque = 600f;
		ai.antiRoll = 5000f;
		ai.crashValue = 100;
		ai.partValue = 25;
		root.Add<VehicleDamageAI> ().minVelocity = 10f;
		Damage (root, true, OpponentParts);

		GameObject tag = Vehicles.Child ("Name Tag", root.transform, new Vector3 (0f, 2f, 0f));
		tag.Add<AINameTag> ();
		tag.Add<Text> ().text = root.name;
		if (healthBar) {
			GameObject canvas = Vehicles.Child ("HP Canvas", root.transform, new Vector3 (0f, 1.5f, 0f));
			canvas.Add<Billboard> ();
			HealthBar_AI bar = canvas.Add<HealthBar_AI> ();
			bar.isVoxel = false;
			bar.aislider = Vehicles.Child ("HP Slider", canvas.transform, Vector3.zero).Add<Slider> ();
		}
	}

	static void Body (GameObject root) {
		root.Add<Rigidbody> ().mass = 1200f;
		GameObject chasis = Vehicles.Child ("Chasis", root.transform, Vector3.zero);
		chasis.tag = "Chasis";
		chasis.Add<BoxCollider> ().size = new Vector3 (1.8f, 0.9f, 3f);
	}

	// DamageManager with its parts round the body and its particles; the inspector offsets are
	// added to the parts' and the damage component's values at Start.
	static DamageManager Damage (GameObject root, bool ai, int count) {
		DamageManager damage = root.Add<DamageManager> ();
		damage.isAI = ai;
		damage.overrideDamageValues = true;
		damage.minVelocity = 2f;
		damage.looseForce = 2f;
		damage.breakForce = 5f;
		damage.parts = new GameObject[count];
		for (int i = 0; i < count; i++) {
			GameObject part = Vehicles.Child (partNames[i], root.transform, Quaternion.Euler (0f, 360f / count * i, 0f) * new Vector3 (0f, 0.2f, 1.4f));
			part.Add<BoxCollider> ().size = new Vector3 (0.8f, 0.4f, 0.2f);
			part.Add<MeshFilter> ();
			part.Add<MeshRenderer> ();
			if (ai) {
				DetachablePartAI p = part.Add<DetachablePartAI> ();
				p.looseForce = 8f;
				p.breakForce = 15f;
			} else {
				DetachablePart p = part.Add<DetachablePart> ();
				p.looseForce = 8f;
				p.breakForce = 20f;
			}
			damage.parts[i] = part;
		}
		damage.smokeParticle = Vehicles.Particle ("Smoke", root.transform);
		damage.impactParticle = Vehicles.Particle ("Impact", root.transform);
		damage.fireParticle = Vehicles.Particle ("Fire", root.transform);
		damage.explodeParticle = Vehicles.Particle ("Explosion", root.transform);
		return damage;
	}
}
