/*
 * Drives a zombie shooter scene through EngineHost and checks waves, zombie damage, the player's
 * spawn, weapon, scope and round end. Each test stores menu choices in PlayerPrefs, loads the
 * scene with Load, optionally taps Play, then advances single frames or simulated seconds before
 * asserting on the manager, the player and the UI labels. Shots are never aimed: Shoot spawns the
 * gun's bullet prefab and collides it straight into a named zombie part, and each result is
 * measured as voxels removed. xUnit builds a new instance for every test, so the constructor's
 * reset runs before each one.
 */
using System.Linq;
using PicaVoxel;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class ZombieShooterTests
{
	/// <summary>
	/// Every PlayerPrefs key in these tests is built as P plus a name, using the prefix Vehicles
	/// exposes.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;

	public ZombieShooterTests ()
	{
		// Runs once per test, so no test sees the scenes or objects left by an earlier test.
		EngineHost.Reset ();
	}

	// The menu's choice (the Voxel Blaster, entry 7, in Level 1: waves of 2 and 3 zombies) and the
	// scene loaded; with play, the intro tapped.
	static VoxelFpsManager Load (bool play = true)
	{
		// The choices are written before the scenes are registered and loaded, so they are already
		// stored when the scene starts.
		PlayerPrefs.SetInt (P + "SelectedGameType", (int)ModeSettings.Type.Weapon);
		PlayerPrefs.SetInt (P + "RealPlayerIndex", 7);
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
		EngineHost.LoadScene (SceneList.Zombies);
		// One frame lets the freshly loaded scene update once before the Play button is looked up.
		EngineHost.Frame ();
		if (play) {
			// Asserting Click's result makes the test fail here if the button did not take the
			// click.
			Assert.True (EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ()));
			EngineHost.Frame ();
		}
		return VoxelFpsManager.Instance;
	}

	static VoxelFpsPlayer Player ()
	{
		// The player is reached through GameManager, so this only works after Load has spawned it.
		return GameManager.I.playerObject.GetComponent<VoxelFpsPlayer> ();
	}

	static Transform Part (Transform zombie, string name)
	{
		// Passing true also searches inactive children; First throws if no part has the name, so a
		// misspelled part fails at once.
		return zombie.GetComponentsInChildren<Transform> (true).First (t => t.name == name);
	}

	// A bullet of the player's gun delivered onto the middle of a zombie part. Gives the voxels carved.
	static int Shoot (Transform part)
	{
		// The voxel count is taken on the part's current frame before the hit, so the difference
		// is exactly what this one bullet carved.
		Frame frame = part.GetComponent<Volume> ().GetCurrentFrame ();
		int before = frame.CountVoxels ();
		// The gun's Bullet prefab is copied directly instead of being fired, so aim and fire rate
		// play no part.
		Transform bullet = Object.Instantiate (Player ().weaponTransform.GetComponentInChildren<csGun> ().Bullet);
		EngineHost.Collide (bullet.gameObject, part.gameObject, part.position);
		return before - frame.CountVoxels ();
	}

	static void KillWave (VoxelFpsManager fps, int from)
	{
		// ToArray copies the list first, so the loop is unaffected if the list changes as zombies
		// die; from skips earlier waves, for example 2 skips the two zombies of wave 1.
		foreach (Transform zombie in fps.activeAiTransforms.Skip (from).ToArray ()) {
			Shoot (Part (zombie, "Head"));
		}
	}

	static int Blips ()
	{
		// FindObjectsOfType returns only active objects, so a blip counts only while it is shown.
		return Object.FindObjectsOfType<Image> ().Count (i => i.name == "MiniMap Blip(Clone)");
	}

	// ---- 21. Zombie shooter

	[Fact]
	public void WaveClearedByShootingZombiesStartsTheNextWave ()
	{
		// Play is not tapped here, so the intro text can be checked before the game starts.
		VoxelFpsManager fps = Load (false);
		Assert.Equal ("Hold the line: 2 waves of zombies are coming!", GameObject.Find ("How To").GetComponent<Text> ().text);
		Assert.False (GameManager.I.inGame);
		Assert.True (EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ()));
		Assert.True (GameManager.I.inGame);
		Assert.Equal ("Wave: 1", Player ().waveInfoLabel.text);
		Assert.Equal ("Targets: 2/2", Player ().targetsInfoLabel.text);

		EngineHost.RunSeconds (2.5f);
		Assert.Equal (2, fps.activeAiTransforms.Count);
		Assert.Equal (2, Blips ());
		Transform first = fps.activeAiTransforms[0];
		// The first zombie appears between 30 and 39 units along z.
		Assert.InRange (first.position.z, 30f, 39f);
		// The wave counter and the target count change at once when the last zombie of wave 1
		// dies, before any time passes.
		KillWave (fps, 0);
		Assert.Equal (2, fps.deadOpponentCount);
		Assert.Equal ("Wave: 2", Player ().waveInfoLabel.text);
		Assert.Equal ("Targets: 3/3", Player ().targetsInfoLabel.text);

		// Dead zombies stay in the list, so it still holds 2 at 2.9 s; the first zombie of wave 2
		// arrives by 3.1 s as index 2.
		EngineHost.RunSeconds (2.9f);
		Assert.Equal (2, fps.activeAiTransforms.Count);
		EngineHost.RunSeconds (0.2f);
		Assert.Equal (3, fps.activeAiTransforms.Count);
		Assert.False (fps.activeAiTransforms[2].GetComponent<VoxelEnemy> ().isDead);
	}

	[Theory]
	[InlineData (0, 120f)]
	[InlineData (2, 300f)]
	public void PlayerSpawnsArmedWithItsUpgradesAndTheViewOfTheGraphicsLevel (int graphics, float farClip)
	{
		// Upgrade keys are UpgradeValue_index_player; the 7 matches the player entry Load selects,
		// and TotalUpgrades 2 gives two values.
		PlayerPrefs.SetInt (P + "GraphicsLevel", graphics);
		PlayerPrefs.SetInt (P + "TotalUpgrades", 2);
		PlayerPrefs.SetFloat (P + "UpgradeValue_0_7", 12.5f);
		PlayerPrefs.SetFloat (P + "UpgradeValue_1_7", 4f);
		VoxelFpsManager fps = Load ();
		VoxelFpsPlayer player = Player ();
		Assert.Equal (new Vector3 (0f, 1f, -20f), player.transform.position);
		Assert.True (player.mainCamera.activeSelf && player.uiCamera.activeSelf);
		Assert.False (fps.menuCamera.activeSelf);
		Assert.Same (player.mainCamera.GetComponent<Camera> (), GameManager.I.mainPlayerCam);
		// Graphics level 0 gives a far clip of 120, level 2 gives 300.
		Assert.Equal (farClip, GameManager.I.mainPlayerCam.farClipPlane);
		Assert.Equal (new float[] { 12.5f, 4f }, fps.upgradeValues);
		Assert.Equal (new float[] { 100f, 100f }, new float[] { player.hpSlider.value, player.hpSlider.maxValue });
		Transform gun = player.weaponTransform.GetChild (0);
		Assert.Equal ("Voxel Blaster(Clone)", gun.name);
		Assert.Equal (Vector3.zero, gun.localPosition);

		// The body walks with the move input (|bob frequency 1.5 x -0.5|) and its head is seated
		// under the camera after a second.
		ThirdPersonController body = player.GetComponent<ThirdPersonController> ();
		EngineHost.SetAxis ("Vertical", -0.5f);
		EngineHost.RunSeconds (1f);
		Assert.Same (body.headPlaceholder, body.headVolume.parent);
		// 355 degrees is a 5 degree downward tilt, stored in the 0 to 360 range.
		Assert.Equal (355f, body.headVolume.localEulerAngles.x, 3);
		Assert.Equal (0.75f, body.charAnimator.GetFloat ("Walking"), 5);
		Assert.Equal (0.75f, body.charAnimator.speed, 5);
		// Releasing the input resets Walking to 0 and the animator speed to 1 within one frame.
		EngineHost.SetAxis ("Vertical", 0f);
		EngineHost.Frame ();
		Assert.Equal (0f, body.charAnimator.GetFloat ("Walking"));
		Assert.Equal (1f, body.charAnimator.speed);

		// PauseGame toggles: the first call freezes time, the second restores a time scale of 1.
		player.PauseGame ();
		Assert.Equal (0f, Time.timeScale);
		Assert.True (TimeManager.I.isGamePaused);
		player.PauseGame ();
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void DamagePastHalfTheVoxelsKillsAndTheBodyGoesAfterAFewSeconds ()
	{
		VoxelFpsManager fps = Load ();
		Transform zombie = fps.activeAiTransforms[0];
		VoxelEnemy enemy = zombie.GetComponent<VoxelEnemy> ();
		// Half the voxels of each part: torso 72, head 32, forearms 14, shins 16; it dies past 82.
		Assert.Equal (164, enemy.totalHealth);
		Transform torso = Part (zombie, "Torso");
		// 80 carved from the torso adds 80 damage, still at most 82, so the zombie lives.
		Assert.Equal (80, Shoot (torso));
		Assert.Equal (80, enemy.currentDamage);
		Assert.False (enemy.isDead);
		Assert.Equal ("Body", torso.parent.name);
		// 20 more makes 100, past 82, so this shot kills even though it lands on a forearm.
		Assert.Equal (20, Shoot (Part (zombie, "Left Forearm")));
		Assert.True (enemy.isDead);
		// A dead zombie stops moving and animating, and each of its voxel parts gets a Rigidbody
		// so it can fall.
		Assert.False (zombie.GetComponent<Wander> ().enabled || zombie.GetComponent<CharacterController> ().enabled
			|| zombie.GetComponent<Animator> ().enabled || zombie.GetComponent<NavMeshAgent> ().enabled);
		Assert.All (enemy.picaVoxelParts, p => Assert.NotNull (p.GetComponent<Rigidbody> ()));
		Assert.Equal ("Targets: 1/2", Player ().targetsInfoLabel.text);

		// The blip stays shown 2.1 s after death and is gone, with the body, about 10 s after it.
		EngineHost.RunSeconds (2.1f);
		Assert.Equal (2, Blips ());
		EngineHost.RunSeconds (8f);
		Assert.False (zombie.gameObject.activeSelf);
		Assert.Equal (1, Blips ());
	}

	// The head carries the zombie's life; a limb shot off drops, and without a leg it walks at half
	// speed.
	[Theory]
	[InlineData ("Head", true, 0f)]
	[InlineData ("Left Shin", false, 0.75f)]
	[InlineData ("Right Forearm", false, 1.5f)]
	public void HeadShotKillsWhileALimbShotOffDrops (string name, bool kills, float speed)
	{
		VoxelFpsManager fps = Load ();
		Transform zombie = fps.activeAiTransforms[0];
		Transform part = Part (zombie, name);
		Shoot (part);
		Assert.Equal (kills, zombie.GetComponent<VoxelEnemy> ().isDead);
		Assert.Equal (kills ? "Targets: 1/2" : "Targets: 2/2", Player ().targetsInfoLabel.text);
		// A limb shot off leaves its parent and falls, while a head shot leaves the head attached.
		Assert.Equal (!kills, part.parent == null);
		Assert.NotNull (part.GetComponent<Rigidbody> ());
		Vector3 from = zombie.position;
		EngineHost.RunSeconds (1f);
		// Within 1 s a full-speed zombie covers 1.5 units, one without a shin 0.75, and a dead one
		// none.
		Assert.Equal (speed, Vector3.Distance (from, zombie.position), 2);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void ZombieReachingTheEndHurtsThePlayerByItsAttackDamage (bool endLine)
	{
		VoxelFpsManager fps = Load ();
		Transform zombie = fps.activeAiTransforms[0];
		Transform end = GameObject.Find ("Level 1").transform.Find ("End");
		if (endLine) {
			EngineHost.Collide (zombie.gameObject, end.Find ("End Line").gameObject, zombie.position);
		} else {
			EngineHost.Trigger (end.Find ("Dead Zone").GetComponent<Collider> (), zombie.GetComponent<CharacterController> ());
		}
		// Either end route costs the player 10 of 100 hp, counts the zombie as a target down and
		// kills it.
		Assert.Equal (90f, Player ().hpSlider.value);
		Assert.Equal ("Targets: 1/2", Player ().targetsInfoLabel.text);
		Assert.True (zombie.GetComponent<VoxelEnemy> ().isDead);
		// The dead zone removes the zombie within 0.1 s; after the end line it lingers like a shot
		// body, up to 10 s.
		EngineHost.RunSeconds (endLine ? 10f : 0.1f);
		Assert.False (zombie.gameObject.activeSelf);
	}

	[Fact]
	public void LastWaveClearedEndsTheRoundOnTheLastZombie ()
	{
		VoxelFpsManager fps = Load ();
		EngineHost.RunSeconds (2.1f);
		KillWave (fps, 0);
		// After 7.1 s the three zombies of wave 2 have joined, so the list holds 5.
		EngineHost.RunSeconds (7.1f);
		Assert.Equal (5, fps.activeAiTransforms.Count);
		KillWave (fps, 2);
		Assert.Equal ("Targets: 0/3", Player ().targetsInfoLabel.text);
		Assert.True (fps.menuCamera.activeSelf);
		// The menu camera switches on and orbits the last zombie killed, index 4.
		Assert.Same (fps.activeAiTransforms[4], fps.menuCamera.GetComponent<OrbitCamera> ().target);
		Assert.False (Player ().mainCamera.activeSelf);
		Assert.True (GameManager.I.inGame);

		// The game only ends about 3 s after the last kill; the round then pays out 500 coins.
		EngineHost.RunSeconds (3.1f);
		Assert.False (GameManager.I.inGame);
		Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
		Assert.Equal (500, PlayerPrefs.GetInt (P + "PlayerCoins"));
		Assert.Equal (500, PlayerPrefs.GetInt (P + "BestRoundCash"));
	}

	// At most one shot each 0.15 s (0.02, 0.18, ... 0.98); the reload sounds at half its second and
	// refills the 15 rounds at its end; an empty magazine reloads once however long the trigger is
	// held.
	[Fact]
	public void WeaponFiresAtItsRateAndAReloadRefillsTheMagazineOnce ()
	{
		Load ();
		WeaponFPS weapon = Player ().GetComponent<WeaponFPS> ();
		csGun gun = Player ().weaponTransform.GetComponentInChildren<csGun> ();
		Assert.False (weapon.reloadButton.activeSelf);
		EngineHost.SetButton ("Fire1", true);
		EngineHost.RunSeconds (1f);
		EngineHost.SetButton ("Fire1", false);
		// Shots at 0.02, 0.18 and so on up to 0.98 give 7, leaving 8 of 15 rounds; BulletAmmo
		// counts the shots fired.
		Assert.Equal (7, gun.BulletAmmo);
		Assert.Equal (7, Object.FindObjectsOfType<csGunBullet> ().Length);
		Assert.Equal (8, weapon.ammoCount);
		Assert.True (weapon.reloadButton.activeSelf);

		EngineHost.PressKey (KeyCode.R);
		// At 0.52 s into the reload the sound plays but the magazine is unchanged; it is full
		// again by 1.02 s.
		EngineHost.RunSeconds (0.52f);
		Assert.True (GameObject.Find ("Magazine In").GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (8, weapon.ammoCount);
		EngineHost.RunSeconds (0.5f);
		Assert.Equal (15, weapon.ammoCount);

		EngineHost.SetButton ("Fire1", true);
		EngineHost.RunSeconds (2.5f);
		// Holding fire empties all 15 rounds, bringing the shots fired to 22.
		Assert.Equal (0, weapon.ammoCount);
		Assert.Equal (22, gun.BulletAmmo);
		EngineHost.RunSeconds (2.5f);
		// Only one reload happens while the trigger stays held, so the shots equal 22 plus the 15
		// reloaded rounds minus those left.
		Assert.InRange (weapon.ammoCount, 1, 14);
		Assert.Equal (22 + 15 - weapon.ammoCount, gun.BulletAmmo);
	}

	[Fact]
	public void ScopeHidesTheGunNarrowsTheViewAndSlowsTheLook ()
	{
		Load ();
		VoxelFpsPlayer player = Player ();
		WeaponFPS weapon = player.GetComponent<WeaponFPS> ();
		Camera view = player.mainCamera.GetComponent<Camera> ();
		FP_CameraLook look = player.GetComponent<FP_CameraLook> ();
		GameObject muzzle = player.weaponTransform.GetComponentInChildren<csGun> ().FirePoint.GetChild (0).gameObject;
		// One press of Fire2 enters the scope: the gun and muzzle hide, the sniper crosshair
		// shows, look sensitivity halves and the view narrows to 30.
		EngineHost.SetButton ("Fire2", true);
		EngineHost.Frame ();
		Assert.False (weapon.gunMesh.activeSelf);
		Assert.False (muzzle.activeSelf);
		Assert.True (!weapon.crosshairNormal.activeSelf && weapon.crosshairSniper.activeSelf);
		Assert.Equal (1f, look.LookSensitivity);
		Assert.Equal (30f, view.fieldOfView);
		Assert.True (weapon.zoomSlider.gameObject.activeSelf);
		Assert.Equal (new float[] { 30f, 50f }, new float[] { weapon.zoomSlider.minValue, weapon.zoomSlider.maxValue });
		// 45 on the 30 to 50 slider gives a view of 15, so a higher slider value zooms further in.
		weapon.zoomSlider.value = 45f;
		weapon.SliderUpdateZoom ();
		EngineHost.Frame ();
		Assert.Equal (15f, view.fieldOfView);

		// Fire2 is released and pressed again to make a new press, which leaves the scope and
		// restores the gun, sensitivity 2 and a view of 60.
		EngineHost.SetButton ("Fire2", false);
		EngineHost.SetButton ("Fire2", true);
		EngineHost.Frame ();
		Assert.True (weapon.gunMesh.activeSelf && muzzle.activeSelf && weapon.crosshairNormal.activeSelf);
		Assert.False (weapon.zoomSlider.gameObject.activeSelf);
		Assert.Equal (2f, look.LookSensitivity);
		Assert.Equal (60f, view.fieldOfView);
	}
}
