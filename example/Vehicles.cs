/*
 * The vehicle catalogue as the scenes hold it: the PlayersList object with the player vehicles and
 * the opponents of each mode the game plays (there is no airplane or bike in the scripts), and
 * their prefabs built as the prefab files hold them. A vehicle is a voxel body: a Rigidbody root
 * with its collider on the "Chasis" child, the centre of mass, the voxel volume (tagged
 * PicaVoxelVolume; the damage it takes is charged by the tag of its parent, the root) with the
 * Exploder beside it, the smoke, fire, explosion and crash particles, and a VoxelDamageManager
 * wired to them. A player vehicle is tagged Player and drives with EVP.VehicleController and
 * PlayerHandler; an opponent is tagged OtherPlayerCar, drives with SAICSmartAICar
 * (HoverController for hovers, TrafficCarController for highway traffic) and shows its health on
 * a HealthBar_AI. A character walks with CharController (a zombie, built in ZombieScene, with
 * Wander), a weapon is a csGun, a helicopter flies with Helicopter. Missing art is a blank
 * placeholder. The prefabs are made once and shared by every scene, as assets are.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using EVP;
using PicaVoxel;

public static class Vehicles {

	public const string PrefsPrefix = "crash_";

	// Upgrade slots of the shop's upgrade panel (four rows). Slot 1 of a highway vehicle is its fuel
	// (HighwayManager reads UpgradeValue_1).
	static readonly string[] carUpgrades = { "Top Speed", "Fuel", "Armor", "Nitro" };
	static readonly string[] weaponUpgrades = { "Damage", "Fire Rate", "Clip Size", "Reload" };
	static readonly string[] characterUpgrades = { "Speed", "Stamina", "Armor", "Jump" };

	public static PlayersList CreatePlayersList () {
		GameObject go = new GameObject ("PlayersList");
		PlayersList list = go.Add<PlayersList> ();
		list.prefsPrefix = PrefsPrefix;

		list.player = new PlayerSettings[] {
			// Cars: the first of each mode is the one the shop gives for free.
			Player ("Blocky Coupe", ModeSettings.Type.Car, 0, carUpgrades, PlayerCar),
			Player ("Voxel Muscle", ModeSettings.Type.Car, 1500, carUpgrades, PlayerCar),
			// The last two cars carry a weapon module: a turret with VehicleWeaponModule.
			Stars (Player ("Cube Monster", ModeSettings.Type.Car, 3000, carUpgrades, root => { PlayerCar (root); TankScene.WeaponCar (root, true); }), 6),
			Level (Player ("Brick Racer", ModeSettings.Type.Car, 5000, carUpgrades, root => { PlayerCar (root); TankScene.WeaponCar (root, false); }), 3),
			Player ("Voxel Chopper", ModeSettings.Type.Heli, 0, carUpgrades, root => { PlayerCar (root); Chopper (root); }),
			Player ("Block Tank", ModeSettings.Type.Tank, 0, carUpgrades, root => { PlayerCar (root); TankScene.PlayerTank (root, false); }),
			Player ("Heavy Block Tank", ModeSettings.Type.Tank, 4000, carUpgrades, root => { PlayerCar (root); TankScene.PlayerTank (root, true); }),
			Player ("Voxel Blaster", ModeSettings.Type.Weapon, 0, weaponUpgrades, Weapon),
			Player ("Block Runner", ModeSettings.Type.Character, 0, characterUpgrades, Character),
			Player ("Hover Cube", ModeSettings.Type.Hover, 0, carUpgrades, PlayerHover),
			Player ("Highway Hatch", ModeSettings.Type.Highway, 0, carUpgrades, PlayerCar),
			Player ("Highway Truck", ModeSettings.Type.Highway, 2000, carUpgrades, PlayerCar),
		};

		list.opponent = new OpponentSettings[] {
			Opponent ("AI Coupe", ModeSettings.Type.Car, OpponentCar),
			Opponent ("AI Pickup", ModeSettings.Type.Car, OpponentCar),
			Opponent ("AI Van", ModeSettings.Type.Car, OpponentCar),
			Opponent ("AI Buggy", ModeSettings.Type.Car, OpponentCar),
			Opponent ("AI Muscle", ModeSettings.Type.Car, OpponentCar),
			Opponent ("AI Tank", ModeSettings.Type.Tank, OpponentTank),
			Opponent ("AI Heavy Tank", ModeSettings.Type.Tank, OpponentTank),
			Opponent ("AI Hover", ModeSettings.Type.Hover, OpponentHover),
			Opponent ("Zombie", ModeSettings.Type.Character, ZombieScene.Zombie),
			Opponent ("Traffic Hatch", ModeSettings.Type.Highway, Traffic),
			Opponent ("Traffic Van", ModeSettings.Type.Highway, Traffic),
			Opponent ("Traffic Truck", ModeSettings.Type.Highway, Traffic),
		};
		return list;
	}

	// ---- catalogue entries

	static PlayerSettings Player (string name, ModeSettings.Type type, int price, string[] upgrades, System.Action<GameObject> build) {
		PlayerSettings entry = new PlayerSettings ();
		entry.prefab = GameplayScenes.Prefab (name, build);
		entry.type = type;
		entry.vehiclePrice = price;
		entry.upgradeName = (string[])upgrades.Clone ();
		entry.startingValue = new float[upgrades.Length];
		entry.upgradeValue = new float[upgrades.Length];
		entry.upgradePrice = new int[upgrades.Length];
		for (int i = 0; i < upgrades.Length; i++) {
			entry.startingValue[i] = 10f + 5f * i + price / 500f;
			entry.upgradeValue[i] = 2f + i;
			entry.upgradePrice[i] = 100 * (i + 1) + price / 10;
		}
		return entry;
	}

	static PlayerSettings Stars (PlayerSettings entry, int stars) {
		entry.unlockWithStars = true;
		entry.starsToUnlock = stars;
		return entry;
	}

	static PlayerSettings Level (PlayerSettings entry, int level) {
		entry.unlockByLevel = true;
		entry.unlockLevelNumber = level;
		return entry;
	}

	static OpponentSettings Opponent (string name, ModeSettings.Type type, System.Action<GameObject> build) {
		OpponentSettings entry = new OpponentSettings ();
		entry.prefab = GameplayScenes.Prefab (name, build);
		entry.type = type;
		return entry;
	}

	// ---- prefabs

	static void PlayerCar (GameObject root) {
		root.tag = "Player";
		VoxelDamageManager damage = VoxelBody (root, true);

		VehicleController controller = root.Add<VehicleController> ();
		controller.centerOfMass = Child ("CoM", root.transform, new Vector3 (0f, -0.2f, 0f)).transform;
		controller.wheels = Wheels (root.transform);

		PlayerHandler handler = root.Add<PlayerHandler> ();
		handler.boostParticles = Particle ("Boost Particles", root.transform);
		damage.useRandSphere = false;
		// The point the voxel editor's orbit camera looks at.
		Child ("BosstDummy", root.transform, Vector3.zero);
	}

	static void PlayerHover (GameObject root) {
		PlayerCar (root);
		HoverController hover = root.Add<HoverController> ();
		hover.CoM = root.transform.FindChild ("CoM");
	}

	public static void OpponentCar (GameObject root) {
		root.tag = "OtherPlayerCar";
		VoxelBody (root, false);

		SAICSmartAICar ai = root.Add<SAICSmartAICar> ();
		ai.COM = Child ("COM", root.transform, new Vector3 (0f, -0.2f, 0f)).transform;
		ai.navigator = root.Add<NavMeshAgent> ();
		ai.crashValue = 100;
		ai.partValue = 25;
	}

	static void OpponentTank (GameObject root) {
		OpponentCar (root);
		root.GetComponent<SAICSmartAICar> ().isTank = true;
		TankScene.OpponentTank (root);
	}

	static void OpponentHover (GameObject root) {
		root.tag = "OtherPlayerCar";
		VoxelBody (root, false);

		HoverController hover = root.Add<HoverController> ();
		hover.CoM = Child ("COM", root.transform, new Vector3 (0f, -0.2f, 0f)).transform;
		hover.navAgent = root.Add<NavMeshAgent> ();
	}

	static void Traffic (GameObject root) {
		root.tag = "OtherPlayerCar";
		VoxelBody (root, false);
		root.transform.Find ("Chasis").gameObject.layer = LayerMask.NameToLayer ("TrafficCars");

		TrafficCarController traffic = root.Add<TrafficCarController> ();
		traffic.CoM = Child ("CoM", root.transform, new Vector3 (0f, -0.2f, 0f)).transform;
	}

	static void Character (GameObject root) {
		root.tag = "Player";
		Rigidbody body = root.Add<Rigidbody> ();
		body.mass = 80f;
		CapsuleCollider capsule = root.Add<CapsuleCollider> ();
		capsule.center = new Vector3 (0f, 0.9f, 0f);
		capsule.height = 1.8f;
		capsule.radius = 0.3f;
		VoxelVolume (root.transform, 4, 12, 3, 0.15f, new Vector3 (0f, 0.9f, 0f));
		Animator animator = Child ("Model", root.transform, Vector3.zero).Add<Animator> ();
		root.Add<CharController> ().animator = animator;
	}

	// The helicopter's own parts: Helicopter with its engine on (it runs up by itself, then the
	// throttle lifts it), the rotors and the engine sound; the engine fire, a trigger that breaks it
	// when a bullet enters (SendBreakeMenssage); the landing sledge ChopperSledge holds under a wheel.
	public static Helicopter Chopper (GameObject root) {
		Helicopter heli = root.Add<Helicopter> ();
		heli.rb = root.GetComponent<Rigidbody> ();
		heli.audSource = GameplayScenes.Sound ("Engine Sound", root.transform, GameplayScenes.Clip ("Rotor", 2f));
		heli.audSource.loop = true;
		heli.mainRotor = Child ("Main Rotor", root.transform, new Vector3 (0f, 1f, 0f)).transform;
		heli.tailRotor = Child ("Tail Rotor", root.transform, new Vector3 (0f, 0.6f, -2.5f)).transform;
		heli.engineConfiguration.engineOn = true;

		GameObject fire = Child ("Engine Fire", root.transform, new Vector3 (0f, 0.6f, -1f));
		fire.Add<SphereCollider> ().isTrigger = true;
		SendBreakeMenssage breaker = fire.Add<SendBreakeMenssage> ();
		breaker.helicopterScript = heli;
		breaker.audSource = GameplayScenes.Sound ("Fire Sound", fire.transform, GameplayScenes.Clip ("Engine Fire", 3f));

		ChopperSledge sledge = Child ("Sledge Rig", root.transform, Vector3.zero).Add<ChopperSledge> ();
		foreach (float z in new float[] { 0.8f, -0.8f }) {
			sledge.col = Child ("Wheel", sledge.transform, new Vector3 (0f, -0.5f, z)).Add<WheelCollider> ();
			sledge.col.radius = 0.3f;
			sledge.col.suspensionDistance = 0.2f;
		}
		sledge.sledge = Child ("Sledge", root.transform, new Vector3 (0f, -0.7f, 0f)).transform;
		return heli;
	}

	// A gun (the zombie shooter puts it in the player's hands): csGun fires a bullet from each child
	// of its fire point. WeaponFPS in those hands keeps the magazine and reloads it, so the gun itself
	// never holds fire to reload.
	static void Weapon (GameObject root) {
		root.tag = "TurretUpper";
		VoxelVolume (root.transform, 2, 2, 8, 0.1f, Vector3.zero);
		csGun gun = root.Add<csGun> ();
		gun.FirePoint = Child ("FirePoint", root.transform, new Vector3 (0f, 0f, 0.5f)).transform;
		Child ("Muzzle", gun.FirePoint, Vector3.zero);
		gun.Bullet = GameplayScenes.Prefab ("Bullet", Bullet).transform;
		gun.MaxBulletAmmo = 30;
		gun.MaxReloadDelayTime = 0f;
	}

	static void Bullet (GameObject root) {
		Rigidbody body = root.Add<Rigidbody> ();
		body.mass = 0.1f;
		body.useGravity = false;
		root.Add<SphereCollider> ().radius = 0.05f;
		csGunBullet bullet = root.Add<csGunBullet> ();
		bullet.RigidBodyHitForce = 500f;
		bullet.RigidBodyHitRadious = 1f;
	}

	// The voxel body shared by every vehicle. The Exploder sits in the middle of the volume, so the
	// first (warm-up) explosion of VoxelDamageManager carves the car's own voxels, which the rebuild
	// that follows restores.
	static VoxelDamageManager VoxelBody (GameObject root, bool isPlayer) {
		Rigidbody body = root.Add<Rigidbody> ();
		body.mass = 1200f;

		GameObject chasis = Child ("Chasis", root.transform, Vector3.zero);
		chasis.tag = "Chasis";
		BoxCollider collider = chasis.Add<BoxCollider> ();
		collider.size = new Vector3 (1.8f, 0.9f, 3f);

		Volume volume = VoxelVolume (root.transform, 12, 6, 20, 0.15f, Vector3.zero);

		Exploder exploder = Child ("Exploder", root.transform, Vector3.zero).Add<Exploder> ();
		exploder.ExplodeTarget = Exploder.ExplodeTargets.AllButSelf;
		exploder.ExplosionRadius = 0.5f;
		exploder.ParticleVelocity = 2f;

		VoxelDamageManager damage = root.Add<VoxelDamageManager> ();
		damage.isPlayer = isPlayer;
		damage.exploder = exploder;
		damage.voxelVolume = volume;
		damage.totalHP = 1000;
		damage.smokeDamageAmount = 500;
		damage.smokeParticle = Particle ("Smoke", root.transform);
		damage.fireParticle = Particle ("Fire", root.transform);
		damage.explosionParticle = Particle ("Explosion", root.transform);
		damage.crashParticle = Particle ("Crash Sparks", root.transform);

		if (!isPlayer) {
			damage.hpCanvas = HealthBar (root.transform, damage);
		}
		return damage;
	}

	static Volume VoxelVolume (Transform parent, int x, int y, int z, float voxelSize, Vector3 position) {
		GameObject go = Child ("Volume", parent, position);
		go.tag = "PicaVoxelVolume";
		Volume volume = go.Add<Volume> ();
		volume.XSize = x;
		volume.YSize = y;
		volume.ZSize = z;
		volume.VoxelSize = voxelSize;
		return volume;
	}

	// The opponent's health canvas above the car: HealthBar_AI with its slider.
	static GameObject HealthBar (Transform parent, VoxelDamageManager damage) {
		GameObject canvas = Child ("HP Canvas", parent, new Vector3 (0f, 1.5f, 0f));
		HealthBar_AI bar = canvas.Add<HealthBar_AI> ();
		bar.isVoxel = true;
		bar.vdm = damage;

		Slider slider = Child ("HP Slider", canvas.transform, Vector3.zero).Add<Slider> ();
		slider.minValue = 0f;
		slider.maxValue = damage.totalHP;
		slider.value = damage.totalHP;
		bar.aislider = slider;
		return canvas;
	}

	static Wheel[] Wheels (Transform parent) {
		string[] names = { "Wheel FL", "Wheel FR", "Wheel RL", "Wheel RR" };
		Vector3[] positions = {
			new Vector3 (-0.8f, -0.35f, 1f), new Vector3 (0.8f, -0.35f, 1f),
			new Vector3 (-0.8f, -0.35f, -1f), new Vector3 (0.8f, -0.35f, -1f)
		};
		Wheel[] wheels = new Wheel[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject wheel = Child (names[i], parent, positions[i]);
			wheel.Add<MeshFilter> ();
			wheel.Add<MeshRenderer> ();
			wheels[i] = new Wheel ();
			wheels[i].wheelTransform = wheel.transform;
		}
		return wheels;
	}

	public static GameObject Particle (string name, Transform parent) {
		GameObject go = Child (name, parent, Vector3.zero);
		go.Add<ParticleSystem> ();
		return go;
	}

	public static GameObject Child (string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent);
		go.transform.localPosition = localPosition;
		return go;
	}
}
