using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MainMenuTests;

public class TankWeaponTests
{
	const string P = Vehicles.PrefsPrefix;
	// PlayersList indexes of the vehicles; their index in their mode's list is the saved CarIndex.
	const int BlockTank = 5, WeaponCar = 3, LaserCar = 2;

	public TankWeaponTests ()
	{
		EngineHost.Reset ();
	}

	// The arena as the menu loads it for the chosen vehicle and mode; the intro's Play is tapped.
	static GameObject Play (int vehicle, int carIndex, ModeSettings.Type mode, string isSpecial = "No")
	{
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
		PlayerPrefs.SetInt (P + "RealPlayerIndex", vehicle);
		PlayerPrefs.SetInt (P + "CarIndex", carIndex);
		PlayerPrefs.SetInt (P + "SelectedGameType", (int)mode);
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		PlayerPrefs.SetString (P + "isSpecial", isSpecial);
		EngineHost.LoadScene (SceneList.VoxelArena);
		EngineHost.Frame ();
		Click ("Play");
		return GameManager.I.playerObject;
	}

	// The menu as the program loads it, Tanks bought in the store; the named buttons are clicked.
	static void Menu (params string[] names)
	{
		LoadMenu ();
		Object.FindObjectOfType<LevelHandler> ().Purchase (3);
		Click (names);
	}

	static Transform[] Opponents ()
	{
		return Object.FindObjectOfType<VoxelArenaManager> ().activeAiTransforms;
	}

	static float Angle (Vector3 a, Vector3 b)
	{
		return (float)System.Math.Acos (Mathf.Clamp (Vector3.Dot (a.normalized, b.normalized), -1f, 1f)) * Mathf.Rad2Deg;
	}

	static int Shells ()
	{
		return Object.FindObjectsOfType<TankShell> ().Length;
	}

	[Fact]
	public void PlayerTankLocksOnTheNearestOpponentAndItsShellHitsIt ()
	{
		GameObject player = Play (BlockTank, 0, ModeSettings.Type.Tank);
		Turret_CS turret = player.GetComponentInChildren<Turret_CS> ();
		Assert.Same (turret, TankArenaManager.Instance.tankTurret);
		Assert.Equal (270f, turret.turretDegreesPerSecond);
		TankUISetup ui = Object.FindObjectOfType<TankUISetup> ();
		Assert.True (ui.shootUI.activeSelf && ui.lockUI.activeSelf);
		Assert.False (ui.nitroUI.activeSelf || ui.nitroUpUI.activeSelf);

		// The first opponent comes out at 5 s; the turret looks for one every 2 s and turns to it.
		EngineHost.RunSeconds (8f);
		Transform opponent = Assert.Single (Opponents ());
		Assert.Same (opponent.FindChild ("COM"), turret.target);
		Assert.Same (opponent.GetComponentInChildren<Turret_CS> (), opponent.GetComponent<SAICSmartAICar> ().tankTurret);

		Transform launcher = turret.GetComponent<TankShellFire> ().Launcher;
		EngineHost.PressKey (KeyCode.G);
		EngineHost.Frame ();
		Assert.True (Object.FindObjectOfType<CameraPerlinShake> ().isShaking);
		TankShell shell = Object.FindObjectsOfType<TankShell> ().Single (s => (s.transform.position - launcher.position).magnitude < 0.1f);
		Vector3 flight = shell.rb.velocity;
		Assert.True (Angle (flight, turret.target.position - launcher.position) < 2f);

		// The shell meets the opponent's nearest hit box on its way and blasts the voxels there.
		RaycastHit hit;
		Assert.True (Physics.Raycast (launcher.position, flight, out hit, 50f, 1 << LayerMask.NameToLayer ("Fractal")));
		Assert.Same (opponent, hit.transform.root);
		EngineHost.Collide (shell.gameObject, hit.collider.gameObject, hit.point);
		EngineHost.Frame ();
		Assert.True (opponent.GetComponent<VoxelDamageManager> ().destroyedChunks > 0);
		Assert.NotEqual ("Total Damage: $0", Object.FindObjectOfType<VoxelArenaManager> ().scoreLabel.text);
		Assert.False (hit.collider.enabled);
	}

	[Fact]
	public void WeaponCarEmptiesItsGunAndReloads ()
	{
		// No weapon upgrade saved: the gun and turret keep their own values.
		GameObject player = Play (WeaponCar, 3, ModeSettings.Type.Car);
		EngineHost.RunSeconds (0.1f);
		VehicleWeaponModule module = player.GetComponent<VehicleWeaponModule> ();
		csGun gun = player.GetComponentInChildren<csGun> ();
		Assert.Same (gun, module.gun);
		Assert.Equal (30, module.maxAmmo);
		Assert.Equal (30, module.currentAmmo);
		Assert.Equal (270f, module.turret.turretDegreesPerSecond);
		Assert.Equal (40f, module.turret.maxTargetingDistance);
		Assert.Equal (2000f, gun.Bullet.GetComponent<csGuidedMissile> ().RigidBodyHitForce);
		Assert.Equal (10, gun.pooledBullets.Length);

		EngineHost.SetAxis ("FireVoxelWeapon", 1f);
		EngineHost.RunFrames (5);
		Assert.Equal (25, module.currentAmmo);
		EngineHost.RunFrames (26);
		Assert.True (module.isReloading && module.reloadingShown);
		Assert.Equal (0, module.currentAmmo);
		EngineHost.SetAxis ("FireVoxelWeapon", 0f);
		EngineHost.RunSeconds (2.1f);
		Assert.False (module.isReloading || module.reloadingShown);
		Assert.Equal (30, module.currentAmmo);
		// The shots were the pooled rockets.
		Assert.All (Object.FindObjectsOfType<csGuidedMissile> (), m => Assert.Contains (m.transform, gun.pooledBullets));

		// VoxelModuleManager fires the module's gun too, a second after it starts.
		module.enabled = false;
		EngineHost.Build (() => new GameObject ("VoxelModuleManager").AddComponent<VoxelModuleManager> ());
		EngineHost.SetAxis ("FireVoxelWeapon", 1f);
		EngineHost.RunSeconds (0.9f);
		Assert.Equal (0, gun.BulletAmmo);
		EngineHost.RunSeconds (0.2f);
		Assert.True (gun.BulletAmmo > 0);
	}

	[Fact]
	public void TurretTakesTheNearestLiveOpponentInRangeAndTheLockHoldsIt ()
	{
		// In this mode the lock button finds the turret 3 s after the start.
		GameObject player = Play (BlockTank, 0, ModeSettings.Type.Tank, "Yes");
		Turret_CS turret = player.GetComponentInChildren<Turret_CS> ();
		EngineHost.RunSeconds (25.5f);   // opponents come out at 5, 15 and 25 s
		Transform[] opp = Opponents ();
		Assert.Equal (3, opp.Length);
		opp[0].position = new Vector3 (8f, 0.5f, 0f);
		opp[0].GetComponent<VoxelDamageManager> ().isDead = true;
		opp[1].position = new Vector3 (0f, 0.5f, 25f);
		opp[2].position = new Vector3 (0f, 0.5f, -15f);
		EngineHost.RunSeconds (2f);
		Assert.Same (opp[2].FindChild ("COM"), turret.target);

		TankLockTarget lockTarget = Object.FindObjectOfType<TankLockTarget> ();
		Assert.Same (turret, lockTarget.tcs);
		Click ("LockTarget");
		Assert.False (turret.canSeek);
		Assert.Equal (lockTarget.lockOnColor, lockTarget.GetComponent<Button> ().colors.normalColor);
		opp[1].position = new Vector3 (0f, 0.5f, 5f);
		EngineHost.RunSeconds (2f);
		Assert.Same (opp[2].FindChild ("COM"), turret.target);

		// The locked target leaves the range: the lock lifts and the turret takes the nearest again.
		opp[2].position = new Vector3 (0f, 0.5f, -60f);
		EngineHost.RunSeconds (2f);
		Assert.True (turret.canSeek && lockTarget.canSeek);
		Assert.Equal (lockTarget.lockOffColor, lockTarget.GetComponent<Button> ().colors.normalColor);
		Assert.Same (opp[1].FindChild ("COM"), turret.target);
		opp[1].position = new Vector3 (45f, 0.5f, 0f);
		EngineHost.RunSeconds (2f);
		Assert.Null (turret.target);
	}

	[Fact]
	public void TankHuntHasTheTankControlsAndItsLockHoldsTheTurret ()
	{
		Menu ("Play", "Tanks", "Select", "Hunt");
		EngineHost.RunSeconds (1f);
		Click ("Play");
		int shells = Shells ();
		Click ("Shoot");
		Assert.Equal (shells + 1, Shells ());
		// 0.6 s later the next shell still waits for the reload time (1 s).
		Button shoot = MainMenuScene.FindButton ("Shoot");
		shells = Shells ();
		EngineHost.Click (shoot);
		Assert.Equal (shells, Shells ());
		EngineHost.RunSeconds (0.5f);
		shells = Shells ();
		EngineHost.Click (shoot);
		Assert.Equal (shells + 1, Shells ());
		Assert.NotNull (MainMenuScene.FindButton ("Aim"));

		// The lock links the turret 3 s in; it stops the seeking and a second tap frees it.
		EngineHost.RunSeconds (3f);
		Turret_CS turret = GameManager.I.playerObject.GetComponentInChildren<Turret_CS> ();
		Click ("LockTarget");
		Assert.False (turret.canSeek);
		Click ("LockTarget");
		Assert.True (turret.canSeek);
	}

	[Fact]
	public void AiTankFiresOnlyWhenItsRayMeetsThePlayerThenCoolsDown ()
	{
		GameObject player = Play (BlockTank, 0, ModeSettings.Type.Tank);
		EngineHost.RunSeconds (5.1f);
		Transform opponent = Assert.Single (Opponents ());
		opponent.position = new Vector3 (0f, 0.5f, 15f);
		opponent.rotation = Quaternion.LookRotation (new Vector3 (0f, 0f, -1f));
		Turret_CS ai = opponent.GetComponentInChildren<Turret_CS> ();
		GameObject wall = null;
		EngineHost.Build (() => {
			wall = new GameObject ("Wall");
			wall.transform.position = new Vector3 (0f, 1f, 7f);
			wall.AddComponent<BoxCollider> ().size = new Vector3 (6f, 4f, 0.5f);
		});
		EngineHost.RunSeconds (3f);
		Assert.Same (player.transform.FindChild ("CoM"), ai.target);
		Assert.Equal (0, Shells ());

		wall.SetActive (false);
		EngineHost.RunFrames (3);
		int volley = Shells ();
		Assert.True (volley > 0);
		EngineHost.RunSeconds (0.8f);
		Assert.Equal (volley, Shells ());
		EngineHost.RunSeconds (0.4f);
		Assert.True (Shells () > volley);
	}

	[Fact]
	public void PlayerTankUpgradesTracksCupolaShootButtonAndLostRound ()
	{
		// The tank upgrade panel's speed, force and aim, bought and saved on Back, reach the tank.
		PlayerPrefs.SetInt (P + "PlayerCoins", 1000);
		Menu ("Play", "Tanks", "Tank Upgrades", "Speed", "Aim", "Aim", "Back", "Select", "Arena");
		EngineHost.RunSeconds (1f);
		Click ("Play");
		GameObject player = GameManager.I.playerObject;
		Turret_CS turret = player.GetComponentInChildren<Turret_CS> ();
		EngineHost.RunSeconds (0.2f);
		Assert.Equal (17f, player.GetComponent<VehicleController> ().maxSpeedForward);
		Assert.Equal (2500f, turret.GetComponent<TankShellFire> ().shellForce);
		Assert.Equal (60f, turret.turretDegreesPerSecond);

		Rigidbody body = player.GetComponent<Rigidbody> ();
		Material track = player.transform.FindChild ("Track L").GetComponent<Renderer> ().materials[0];
		body.velocity = player.transform.forward * 5f;
		EngineHost.RunFrames (10);
		float forward = track.GetTextureOffset ("_MainTex").x;
		Assert.True (forward > 0f);
		body.velocity = -player.transform.forward * 5f;
		EngineHost.RunFrames (20);
		Assert.True (track.GetTextureOffset ("_MainTex").x < forward);
		body.velocity = Vector3.zero;

		// Aim points the cupola at an opponent within its range; Shoot fires a shell.
		EngineHost.RunSeconds (5f);
		Transform opponent = Assert.Single (Opponents ());
		opponent.position = new Vector3 (10f, 0.5f, 10f);
		Click ("Aim");
		EngineHost.Frame ();
		TankTurret tankTurret = player.GetComponent<TankTurret> ();
		Transform cupola = tankTurret.turret.transform;
		Assert.True (Angle (cupola.forward, opponent.position - player.transform.position) < 1f);
		opponent.position = new Vector3 (-20f, 0.5f, 0f);
		EngineHost.Frame ();
		Assert.True (Angle (cupola.forward, new Vector3 (1f, 0f, 1f)) < 1f);
		// Back in range above the tank: the cupola and its barrel turn to it and hold, the aim done.
		opponent.position = new Vector3 (10f, 4f, 10f);
		EngineHost.RunFrames (10);
		Assert.True (Angle (tankTurret.barrel.transform.forward, opponent.position - player.transform.position) < 1f);
		Assert.True (Angle (cupola.forward, opponent.position - player.transform.position) < 1f);
		Assert.False (tankTurret.aiming);
		int shells = Shells ();
		Click ("Shoot");
		Assert.Equal (shells + 1, Shells ());

		// The player's tank is crushed: the round is lost and the turret stops.
		player.GetComponent<VoxelDamageManager> ().GameOverPlayerDied ();
		EngineHost.RunSeconds (3.1f);
		Assert.False (GameManager.I.inGame);
		Assert.False (turret.enabled);
	}

	[Fact]
	public void LaserDrainsWhileFiringAndReloads ()
	{
		GameObject player = Play (LaserCar, 2, ModeSettings.Type.Car);
		EngineHost.RunSeconds (0.1f);
		VehicleWeaponModule module = player.GetComponent<VehicleWeaponModule> ();
		csLaser_ContinueFiring beam = module.laser.ContinueLaser[0];
		Assert.Equal (3, module.maxAmmo);
		Assert.Equal (30f, beam.MaxLength);
		Assert.Equal (800f, beam.RigidBodyHitForce);

		// One step of ammo per half second of firing; empty, it reloads in laserReloadTime.
		EngineHost.SetAxis ("FireVoxelWeapon", 1f);
		EngineHost.RunFrames (2);
		Assert.True (beam.gameObject.activeSelf);
		Assert.Equal (2, module.currentAmmo);
		EngineHost.RunSeconds (0.5f);
		Assert.Equal (1, module.currentAmmo);
		EngineHost.RunSeconds (0.6f);
		EngineHost.SetAxis ("FireVoxelWeapon", 0f);
		Assert.Equal (0, module.currentAmmo);
		Assert.True (module.isReloading);
		Assert.False (beam.gameObject.activeSelf);
		EngineHost.RunSeconds (4.8f);
		Assert.Equal (0, module.currentAmmo);
		EngineHost.RunSeconds (0.3f);
		Assert.Equal (3, module.currentAmmo);
	}

	[Fact]
	public void TankShellPushesAChassisAndCountsACarHitOnce ()
	{
		GameObject shellPrefab = null, chassis = null, car = null;
		EngineHost.Build (() => {
			shellPrefab = Vehicles.CreatePlayersList ().player[BlockTank].prefab.GetComponentInChildren<TankShellFire> ().Projectile;
			chassis = new GameObject ("Wreck");
			chassis.tag = "Chasis";
			car = new GameObject ("Car");
			car.tag = "OtherPlayerCar";
			foreach (GameObject go in new GameObject[] { chassis, car }) {
				go.AddComponent<BoxCollider> ();
				go.AddComponent<Rigidbody> ();
			}
		});
		TankShell shell = Object.Instantiate (shellPrefab).GetComponent<TankShell> ();
		EngineHost.Frame ();
		EngineHost.Collide (shell.gameObject, chassis, new Vector3 (0f, 0f, -0.5f));
		Assert.NotEqual (Vector3.zero, chassis.GetComponent<Rigidbody> ().velocity);
		Assert.True (shell.impactParticle.GetComponent<ParticleSystem> ().isPlaying);
		Assert.False (shell.GetComponent<Collider> ().enabled || shell.GetComponentInChildren<MeshRenderer> ().enabled);
		EngineHost.RunSeconds (5.1f);
		Assert.True (shell == null);

		// A shell without gravity pushes a car once, and again after 0.8 s.
		shell = Object.Instantiate (shellPrefab).GetComponent<TankShell> ();
		shell.rb.useGravity = false;
		Rigidbody carBody = car.GetComponent<Rigidbody> ();
		EngineHost.Collide (shell.gameObject, car, new Vector3 (0f, 0f, -0.5f));
		Vector3 pushed = carBody.velocity;
		Assert.NotEqual (Vector3.zero, pushed);
		EngineHost.Collide (shell.gameObject, car, new Vector3 (0f, 0f, -0.5f));
		Assert.Equal (pushed, carBody.velocity);
		EngineHost.RunSeconds (0.9f);
		EngineHost.Collide (shell.gameObject, car, new Vector3 (0f, 0f, -0.5f));
		Assert.NotEqual (pushed, carBody.velocity);
	}
}
