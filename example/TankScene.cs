/*
 * The tank arena and the turret vehicles. The menu's Arena button loads the voxel arena; when the
 * chosen mode is Tank (ModeManager saves it as SelectedGameType) that scene is the tank arena:
 * VoxelArenaManager with the tank opponents, TankArenaManager beside it, a camera that shakes when
 * a tank fires, and the tank controls (TankUISetup) holding the nitro, the shoot and aim buttons
 * and the lock (TankLockTarget), which the tank hunt shares.
 *
 * The turret of a prefab: the Turret_CS object turns, its gun pitches; its Turret child holds the
 * TurretUpper part with the gun (csGun, firing rockets) or the laser (csLaserFireController). A
 * tank's TankShellFire fires the shell from the launcher at the gun's muzzle, where the aim ray
 * starts. The player's tank also has the cupola TankTurret that AimClosestTarget points (it rests
 * on the point ahead), the scrolling TankTracks and TankUpgrades; an AI tank's volume carries
 * VoxelFractal's hit boxes, which the shells blast. A weapon car has the turret and the
 * VehicleWeaponModule that fires it.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;
using PicaVoxel;

public static class TankScene {

	public static bool TankMode () {
		return PlayerPrefs.GetInt (Vehicles.PrefsPrefix + "SelectedGameType") == (int)ModeSettings.Type.Tank;
	}

	public static void Build (GameplayScenes.Round round) {
		GameplayScenes.VoxelArena (round);
		GameObject simulator = round.simulator.gameObject;
		Transform hud = round.hud;
		GameManager game = round.gameManager;

		simulator.GetComponent<VoxelArenaManager> ().enemyType = VoxelArenaManager.Type.Tank;
		TankArenaManager tanks = simulator.Add<TankArenaManager> ();
		tanks.lookPad = GameplayScenes.Obj ("Look Pad", hud).Add<FP_Lookpad> ();

		game.shakeWhenFire = true;
		round.vehicleCamera.gameObject.Add<CameraPerlinShake> ();
		Controls (round);
	}

	// The tank controls over the HUD's nitro and boost meter: TankUISetup finds the NitroUP and
	// LockTarget children.
	public static void Controls (GameplayScenes.Round round) {
		Transform hud = round.hud;
		GameManager game = round.gameManager;
		Transform controls = GameplayScenes.Obj ("Tank Controls", hud).transform;
		Transform nitro = hud.FindChild ("Nitro");
		nitro.SetParent (controls, false);
		nitro.name = "NitroUP";
		GameObject shoot = GameplayScenes.Obj ("Shoot Controls", controls);
		GameplayScenes.Btn ("Shoot", shoot.transform, game.FireTankShell);
		GameplayScenes.Btn ("Aim", shoot.transform, game.AimClosestTarget);
		Button lockButton = GameplayScenes.Btn ("LockTarget", controls);
		TankLockTarget lockTarget = lockButton.gameObject.Add<TankLockTarget> ();
		lockTarget.lockOffColor = Color.white;
		lockTarget.lockOnColor = Color.red;
		lockButton.onClick.AddListener (lockTarget.LockToggleOnClick);
		TankUISetup ui = controls.gameObject.Add<TankUISetup> ();
		ui.nitroUI = hud.FindChild ("Boost Meter").gameObject;
		ui.shootUI = shoot;
	}

	// ---- prefabs (the vehicle bodies come from Vehicles)

	public static void PlayerTank (GameObject root, bool laser) {
		Turret_CS turret = Turret (root, laser, true);
		PlayerHandler handler = root.GetComponent<PlayerHandler> ();
		handler.tsf = ShellFire (turret);

		TankTurret cupola = root.Add<TankTurret> ();
		cupola.turret = Vehicles.Child ("Cupola", root.transform, new Vector3 (0.5f, 1.1f, -0.5f));
		cupola.barrel = Vehicles.Child ("Cupola Barrel", cupola.turret.transform, new Vector3 (0f, 0f, 0.3f));
		cupola.target = Vehicles.Child ("Aim Point", root.transform, new Vector3 (0f, 0f, 10f)).transform;
		handler.tankTurret = cupola;

		VehicleController controller = root.GetComponent<VehicleController> ();
		foreach (float side in new float[] { -1f, 1f }) {
			GameObject track = Vehicles.Child (side < 0f ? "Track L" : "Track R", root.transform, new Vector3 (side, -0.3f, 0f));
			track.Add<MeshRenderer> ().sharedMaterial = new Material (Shader.Find ("Tracks"));
			track.Add<TankTracks> ().vc = controller;
		}

		TankUpgrades upgrades = root.Add<TankUpgrades> ();
		upgrades.turret = turret;
		upgrades.tsf = handler.tsf;
	}

	public static void OpponentTank (GameObject root) {
		ShellFire (Turret (root, false, false));
		VoxelFractal fractal = root.transform.FindChild ("Volume").gameObject.Add<VoxelFractal> ();
		fractal.exploder = root.transform.FindChild ("Exploder").GetComponent<Exploder> ();
	}

	public static void WeaponCar (GameObject root, bool laser) {
		Turret (root, laser, true);
		VehicleWeaponModule module = root.Add<VehicleWeaponModule> ();
		module.isPooling = !laser;
		module.maxPooledBullets = 10;
		// The laser's charges (a gun's ammo is the gun's).
		module.maxAmmo = 3;
	}

	static Turret_CS Turret (GameObject root, bool laser, bool player) {
		GameObject turretObject = Vehicles.Child ("Turret", root.transform, new Vector3 (0f, 0.6f, 0f));
		if (player) {
			turretObject.tag = "Turret";
		}
		Turret_CS turret = turretObject.Add<Turret_CS> ();
		turret.isLaser = laser;
		turret.maxTargetingDistance = 40f;
		turret.timerLimit = 1f;

		GameObject upper = Vehicles.Child ("TurretUpper", Vehicles.Child ("Turret", turretObject.transform, Vector3.zero).transform, new Vector3 (0f, 0.3f, 0f));
		upper.tag = "TurretUpper";
		turret.gun = Vehicles.Child ("Gun", upper.transform, new Vector3 (0f, 0f, 0.6f)).transform;
		if (laser) {
			csLaser_ContinueFiring beam = Vehicles.Child ("Laser Beam", turret.gun, Vector3.zero).Add<csLaser_ContinueFiring> ();
			beam.RigidBodyHitForce = 800f;
			beam.RigidbodyHitRadious = 2f;
			beam.MaxLength = 30f;
			beam.gameObject.SetActive (false);
			upper.Add<csLaserFireController> ().ContinueLaser = new csLaser_ContinueFiring[] { beam };
		} else {
			csGun gun = upper.Add<csGun> ();
			gun.FirePoint = Vehicles.Child ("FirePoint", turret.gun, Vector3.zero).transform;
			Vehicles.Child ("Muzzle", gun.FirePoint, Vector3.zero);
			gun.Bullet = GameplayScenes.Prefab ("Rocket", Rocket).transform;
		}
		return turret;
	}

	static TankShellFire ShellFire (Turret_CS turret) {
		TankShellFire fire = turret.gameObject.Add<TankShellFire> ();
		fire.Projectile = GameplayScenes.Prefab ("Tank Shell", Shell);
		fire.Launcher = Vehicles.Child ("Launcher", turret.gun, Vector3.zero).transform;
		fire.smokeEffect = Vehicles.Child ("Smoke", turret.gun, Vector3.zero);
		fire.smokeEffect.Add<ParticleSystem> ();
		fire.smokeEffect.Add<AudioSource> ().clip = GameplayScenes.Clip ("Cannon", 1f);
		return fire;
	}

	static void Rocket (GameObject root) {
		root.Add<Rigidbody> ().useGravity = false;
		root.Add<BoxCollider> ().size = new Vector3 (0.1f, 0.1f, 0.4f);
		csGuidedMissile missile = root.Add<csGuidedMissile> ();
		missile.RigidBodyHitForce = 2000f;
		missile.RigidBodyHitRadious = 2f;
	}

	static void Shell (GameObject root) {
		Rigidbody body = root.Add<Rigidbody> ();
		body.mass = 20f;
		root.Add<BoxCollider> ().size = new Vector3 (0.2f, 0.2f, 0.5f);
		root.Add<TrailRenderer> ();
		Vehicles.Child ("Shell Mesh", root.transform, Vector3.zero).Add<MeshRenderer> ();
		TankShell shell = root.Add<TankShell> ();
		shell.rb = body;
		shell.impactParticle = Vehicles.Child ("Impact", root.transform, Vector3.zero);
		shell.impactParticle.Add<ParticleSystem> ();
		shell.impactParticle.SetActive (false);
	}
}
