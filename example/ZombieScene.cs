/*
 * The zombie shooter scene as its scene file holds it: the round of GameplayScenes with
 * VoxelFpsManager on the SimulatorManager object. Each level holds LevelOpponents (message and
 * waves), Start/StartingPosition for the player and End/EndTarget the zombies walk to, with the
 * dead zone (a trigger tagged DeadZone) and the end line (ZombieEndLine). Play starts the round
 * (GameHowToStart.ResetTime, then VoxelFpsManager.StartFpsGame), which puts the FPS player there
 * with the shop's weapon in its hands. No vehicle is driven, so the round has no vehicle spawner
 * and no semaphore, and its clock runs from the tap.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using PicaVoxel;

public static class ZombieScene {

	public static void Build (GameplayScenes.Round round) {
		round.spawner.gameObject.SetActive (false);
		Object.Destroy (round.spawner.gameObject);
		round.gameManager.semaphore.gameObject.SetActive (false);
		round.gameManager.brakeOnStart = false;

		VoxelFpsManager fps = round.simulator.gameObject.Add<VoxelFpsManager> ();
		fps.enemyType = VoxelFpsManager.Type.Character;
		fps.playerHealth = 100;
		fps.waveDelay = 3f;
		fps.menuCamera = round.mainCamera.gameObject;
		fps.fpsPlayerObject = GameplayScenes.Prefab ("FPS Player", Player);
		fps.spawnPositionsParent = GameplayScenes.Obj ("Zombie Spawn Positions", null).transform;
		for (int i = 0; i < 4; i++) {
			GameplayScenes.At ("Spawn " + (i + 1), fps.spawnPositionsParent, new Vector3 (-15f + 10f * i, 0f, 40f)).rotation = Quaternion.Euler (0f, 180f, 0f);
		}
		for (int i = 0; i < round.levels.Length; i++) {
			Level (round.levels[i], i + 1);
		}
		round.playButton.onClick.AddListener (fps.StartFpsGame);
	}

	// Level n: n + 1 waves, the first of two zombies and each next one of one more.
	static void Level (GameObject level, int number) {
		LevelOpponents opponents = level.Add<LevelOpponents> ();
		opponents.levelMessage = "Hold the line: " + (number + 1) + " waves of zombies are coming!";
		opponents.waveSettings = new LevelOpponents.WaveSettings[number + 1];
		for (int i = 0; i <= number; i++) {
			opponents.waveSettings[i] = new LevelOpponents.WaveSettings ();
			opponents.waveSettings[i].maxOpponents = 2 + i;
			opponents.waveSettings[i].maxSpawnDelay = 2f;
		}

		GameplayScenes.At ("StartingPosition", GameplayScenes.Obj ("Start", level.transform).transform, new Vector3 (0f, 1f, -20f));
		Transform end = GameplayScenes.Obj ("End", level.transform).transform;
		GameplayScenes.At ("EndTarget", end, new Vector3 (0f, 0f, -30f));
		Transform deadZone = GameplayScenes.At ("Dead Zone", end, new Vector3 (0f, 1f, -28f));
		deadZone.tag = "DeadZone";
		BoxCollider zone = deadZone.gameObject.Add<BoxCollider> ();
		zone.size = new Vector3 (40f, 2f, 1f);
		zone.isTrigger = true;
		Transform endLine = GameplayScenes.At ("End Line", end, new Vector3 (0f, 1f, -30f));
		endLine.gameObject.Add<BoxCollider> ().size = new Vector3 (40f, 2f, 1f);
		endLine.gameObject.Add<ZombieEndLine> ();
	}

	// The FPS player: the voxel body with the head ThirdPersonController seats under the camera, the
	// main camera with the gun in hand, the UI camera and the canvas (HP, wave and targets labels,
	// crosshairs, reload button, zoom slider, minimap). The cameras wait off until the player spawns.
	static void Player (GameObject root) {
		root.tag = "Player";
		FP_Input input = root.Add<FP_Input> ();
		root.Add<FP_Controller> ().playerInput = input;
		FP_CameraLook look = root.Add<FP_CameraLook> ();
		VoxelFpsPlayer player = root.Add<VoxelFpsPlayer> ();

		GameObject body = Vehicles.Child ("Body", root.transform, Vector3.zero);
		Volume head = Voxels ("Head", body.transform, new Vector3 (0f, 1.7f, 0f), 4, 4, 4);

		GameObject camera = Vehicles.Child ("Main Camera", root.transform, new Vector3 (0f, 1.6f, 0f));
		camera.Add<Camera> ().fieldOfView = 60f;
		camera.SetActive (false);
		player.mainCamera = camera;
		GameObject gun = Vehicles.Child ("Gun Mesh", camera.transform, new Vector3 (0.3f, -0.3f, 0.5f));
		gun.Add<Animator> ();
		player.weaponTransform = Vehicles.Child ("Weapon Holder", gun.transform, Vector3.zero).transform;
		player.uiCamera = Vehicles.Child ("UI Camera", root.transform, Vector3.zero);
		player.uiCamera.Add<Camera> ();
		player.uiCamera.SetActive (false);

		Transform canvas = Vehicles.Child ("Player Canvas", root.transform, Vector3.zero).transform;
		player.hpSlider = GameplayScenes.Obj ("HP", canvas).Add<Slider> ();
		player.waveInfoLabel = GameplayScenes.Txt ("Wave", canvas, "");
		player.targetsInfoLabel = GameplayScenes.Txt ("Targets", canvas, "");
		player.miniMap = GameplayScenes.Obj ("MiniMap", canvas).Add<MiniMap> ();
		player.miniMap.blipPrefab = GameplayScenes.Prefab ("MiniMap Blip", blip => blip.Add<Image> ().color = Color.red);

		WeaponFPS weapon = root.Add<WeaponFPS> ();
		weapon.playerInput = input;
		weapon.camLook = look;
		weapon.mainCamera = camera.GetComponent<Camera> ();
		weapon.gunMesh = gun;
		weapon.reloadSound = GameplayScenes.Clip ("Magazine In", 0.8f);
		weapon.crosshairNormal = GameplayScenes.Img ("Crosshair", canvas, GameplayScenes.Art ("Crosshair")).gameObject;
		weapon.crosshairSniper = GameplayScenes.Img ("Scope", canvas, GameplayScenes.Art ("Scope")).gameObject;
		weapon.crosshairSniper.SetActive (false);
		weapon.reloadButton = GameplayScenes.Btn ("Reload", canvas).gameObject;
		weapon.reloadButton.Add<FP_Button> ();
		weapon.zoomSlider = GameplayScenes.Obj ("Zoom", canvas).Add<Slider> ();

		ThirdPersonController character = root.Add<ThirdPersonController> ();
		character.charAnimator = body.Add<Animator> ();
		character.headVolume = head.transform;
		character.headPlaceholder = Vehicles.Child ("Head Placeholder", camera.transform, new Vector3 (0f, 0.1f, -0.1f)).transform;
		character.mainCam = camera;
		character.uiCam = player.uiCamera;
		character.playerCanvas = canvas.gameObject;
	}

	// A zombie: the walker (CharacterController, Animator, NavMeshAgent, Wander) and VoxelEnemy over
	// its PicaVoxel parts, each on a bone: the torso on the body (it stays on), the head (shot off, it
	// kills), an arm on each shoulder and a leg on each hip (shot off, they drop; a leg lames). A shot
	// part moves the zombie's Exploder to the hit, which carves the part within 0.3 of it.
	public static void Zombie (GameObject root) {
		root.tag = "OtherPlayerCar";
		CharacterController controller = root.Add<CharacterController> ();
		controller.center = new Vector3 (0f, 0.9f, 0f);
		controller.height = 1.8f;
		controller.radius = 0.3f;
		Animator animator = root.Add<Animator> ();
		root.Add<NavMeshAgent> ();
		root.Add<Wander> ();

		VoxelEnemy enemy = root.Add<VoxelEnemy> ();
		enemy.charAnimator = animator;
		enemy.exploder = Vehicles.Child ("Exploder", root.transform, Vector3.zero).Add<Exploder> ();
		enemy.exploder.ExplosionRadius = 0.3f;
		enemy.wanderSounds = new AudioClip[] { GameplayScenes.Clip ("Zombie Groan", 1.2f), GameplayScenes.Clip ("Zombie Growl", 0.9f) };
		Transform body = Vehicles.Child ("Body", root.transform, new Vector3 (0f, 1.2f, 0f)).transform;
		Transform neck = Vehicles.Child ("Neck", body, new Vector3 (0f, 0.4f, 0f)).transform;
		Transform leftArm = Vehicles.Child ("Left Arm", body, new Vector3 (-0.4f, 0.35f, 0f)).transform;
		Transform rightArm = Vehicles.Child ("Right Arm", body, new Vector3 (0.4f, 0.35f, 0f)).transform;
		Transform leftLeg = Vehicles.Child ("Left Leg", root.transform, new Vector3 (-0.15f, 0.8f, 0f)).transform;
		Transform rightLeg = Vehicles.Child ("Right Leg", root.transform, new Vector3 (0.15f, 0.8f, 0f)).transform;
		enemy.picaVoxelParts = new Transform[] {
			Voxels ("Torso", body, Vector3.zero, 6, 8, 3).transform,
			Voxels ("Head", neck, new Vector3 (0f, 0.2f, 0f), 4, 4, 4).transform,
			Voxels ("Left Forearm", leftArm, new Vector3 (0f, -0.35f, 0f), 2, 7, 2).transform,
			Voxels ("Right Forearm", rightArm, new Vector3 (0f, -0.35f, 0f), 2, 7, 2).transform,
			Voxels ("Left Shin", leftLeg, new Vector3 (0f, -0.4f, 0f), 2, 8, 2).transform,
			Voxels ("Right Shin", rightLeg, new Vector3 (0f, -0.4f, 0f), 2, 8, 2).transform,
		};
	}

	static Volume Voxels (string name, Transform parent, Vector3 position, int x, int y, int z) {
		Volume volume = Vehicles.Child (name, parent, position).Add<Volume> ();
		volume.XSize = x;
		volume.YSize = y;
		volume.ZSize = z;
		volume.VoxelSize = 0.1f;
		return volume;
	}
}
