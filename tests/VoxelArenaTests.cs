/*
 * Drives the voxel arena scene through EngineHost and checks what it does. Each test resets the
 * engine, loads the arena with PlayerPrefs values set beforehand, and advances simulated time with
 * RunSeconds or Frame. It then checks counters, labels, voxel counts and time scale. Collisions
 * and trigger entries are injected with EngineHost.Collide and Trigger instead of driving the
 * cars. The helpers Load, Chasis and Voxels give each test the arena manager, the car body that
 * takes hits, and a count of a car's remaining voxels.
 */
using System.Linq;
using PicaVoxel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VoxelArenaTests
{
	/// <summary>
	/// Every arena setting is read under this prefix, so keys written without it would not reach
	/// the scene.
	/// </summary>
	const string P = Vehicles.PrefsPrefix;

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset and scene registration give every
	/// test a fresh engine and scene list.
	/// </summary>
	public VoxelArenaTests ()
	{
		EngineHost.Reset ();
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
	}

	// The arena round the menu starts on level 1 with the first car, the intro tapped away.
	static VoxelArenaManager Load ()
	{
		// Must be written before LoadScene so the arena reads it while loading.
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		EngineHost.LoadScene (SceneList.VoxelArena);
		// One frame is needed first so that the Play button exists for GameObject.Find.
		EngineHost.Frame ();
		EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ());
		// The arena manager sits on the same object as the SimulatorManager singleton.
		return ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager> ();
	}

	static GameObject Chasis (GameObject car)
	{
		// Hits are delivered to this child, not the car root, both in collisions and in pickup
		// triggers.
		return car.transform.Find ("Chasis").gameObject;
	}

	static int Voxels (VoxelDamageManager car)
	{
		// Counts the active voxels in the current frame, so each carved or blasted voxel lowers
		// the result by one.
		return car.voxelVolume.GetCurrentFrame ().CountVoxels ();
	}

	// ---- 16. The voxel arena

	[Fact]
	public void OpponentComesOutIsCrushedByCollisionsAndIsRecycled ()
	{
		PlayerPrefs.SetString (P + "isSpecial", "No");
		PlayerPrefs.SetFloat (P + "ResistValue_0", 5000f);
		PlayerPrefs.SetInt (P + "_superBounceMode", 1);
		VoxelArenaManager arena = Load ();
		// The arena keeps a pool of 15 AI cars: all hidden, parked at inactivePosition, kinematic
		// and tagged before any of them is used.
		Assert.Equal (15, arena.allAiTransforms.Length);
		Assert.All (arena.allAiTransforms, t => Assert.True (!t.gameObject.activeSelf && t.position == arena.inactivePosition.position
			&& t.GetComponent<Rigidbody> ().isKinematic && t.tag == "OtherPlayerCar"));

		// After 5.5 seconds in game exactly one pooled car is expected to be out; Single throws if
		// there are none or more than one.
		EngineHost.RunSeconds (5.5f);
		VoxelDamageManager opponent = arena.activeAiTransforms.Single ().GetComponent<VoxelDamageManager> ();
		Assert.True (opponent.gameObject.activeSelf && opponent.isActive);
		Assert.False (opponent.GetComponent<Rigidbody> ().isKinematic);
		// A released car stands on one of the spawn spots and is no longer kinematic, so physics
		// moves it.
		Assert.Contains (arena.spawnPositionsParent.Cast<Transform> (), s => s.position == opponent.transform.position);
		Assert.True (arena.greenTextLabel.activeSelf);
		Assert.Equal ("Opponent ready!", arena.greenTextLabel.GetComponentInChildren<Text> ().text);
		Transform blip = GameObject.Find ("MiniMap Blip(Clone)").transform;
		// Moving the opponent 2 units back and running a second checks that its minimap blip
		// follows it rather than staying where it spawned.
		opponent.transform.position += new Vector3 (0f, 0f, -2f);
		EngineHost.RunSeconds (1f);
		Assert.Equal (opponent.transform.position, blip.position);

		// The player's car rams the opponent's front, then further in.
		VoxelDamageManager player = GameManager.I.playerObject.GetComponent<VoxelDamageManager> ();
		Assert.Equal (6000, player.totalHP);
		// The player is placed 3 units in front of the opponent on z, and the contact point at 1.5
		// lies halfway between them on the opponent's front.
		player.transform.position = opponent.transform.position + new Vector3 (0f, 0f, 3f);
		int full = Voxels (opponent);	// both bodies are the same size
		EngineHost.Collide (Chasis (player.gameObject), Chasis (opponent.gameObject), opponent.transform.position + new Vector3 (0f, 0f, 1.5f));
		// A single ram carves voxels from both cars, and the test expects the opponent's
		// destroyedChunks to count both losses.
		int carved = full - Voxels (opponent), lost = full - Voxels (player);
		Assert.True (carved > 0 && lost > 0);
		Assert.Equal (carved + lost, opponent.destroyedChunks);
		// The score is the player's loss divided by 3 and rounded up in integer arithmetic, e.g.
		// lost 7 gives (7 + 2) / 3 = 3.
		Assert.Equal ("Total Damage: $" + (lost + 2) / 3, arena.scoreLabel.text);
		Assert.NotEqual (Vector3.zero, opponent.GetComponent<Rigidbody> ().velocity);
		EngineHost.RunSeconds (0.1f);
		// The player's HP slider shows totalHP minus destroyed chunks, and it updates only after
		// some time has run.
		Assert.Equal (6000 - player.destroyedChunks, arena.playerSlider.value);

		HealthBar_AI bar = opponent.hpCanvas.GetComponent<HealthBar_AI> ();
		// The loop keeps ramming until the opponent's health bar hides, with 100 hits as a limit
		// so that a car that never dies cannot hang the test.
		for (int i = 0; bar.gameObject.activeSelf && i < 100; i++) {
			// The contact point sweeps a grid: x is -0.6, 0 or 0.6 (i % 3), z steps 1.2, 0.6, 0,
			// -0.6, -1.2 every three hits, and y switches between -0.2 and 0.2 every 15 hits. For
			// example, i = 4 gives (0, -0.2, 0.6).
			Vector3 point = new Vector3 (i % 3 * 0.6f - 0.6f, i / 15 % 2 * 0.4f - 0.2f, 1.2f - i / 3 % 5 * 0.6f);
			EngineHost.Collide (Chasis (player.gameObject), Chasis (opponent.gameObject), opponent.transform.position + point);
			EngineHost.RunSeconds (0.1f);
		}
		// Death comes once destroyed chunks reach totalHP, and the bar then shows 0.
		Assert.True (opponent.isDead && opponent.destroyedChunks >= opponent.totalHP);
		Assert.Equal (0f, bar.aislider.value);
		Assert.Equal ("Opponent crushed!", arena.redTextLabel.GetComponentInChildren<Text> ().text);
		Assert.Equal ("Opponents crushed: 1", arena.oppCounterLabel.text);
		// A crushed car has its AI script disabled and its navigator stopped, so it no longer
		// drives.
		Assert.False (opponent.GetComponent<SAICSmartAICar> ().enabled);
		Assert.True (opponent.GetComponent<SAICSmartAICar> ().navigator.isStopped);
		// The "Time Added!" message is expected about 1.3 seconds after the crush, and the round
		// clock grows with it.
		EngineHost.RunSeconds (1.3f);
		Assert.Equal ("Time Added!", arena.greenTextLabel.GetComponentInChildren<Text> ().text);
		Assert.InRange (TimeManager.I.timeToComplete, 61f, 74f);

		// After 15.2 more seconds the crushed car is expected to be recycled into the pool: HP and
		// voxels restored, parked and kinematic again, AI re-enabled.
		EngineHost.RunSeconds (15.2f);
		Assert.False (opponent.isDead || opponent.isActive);
		Assert.Equal (0, opponent.destroyedChunks);
		Assert.Equal (full, Voxels (opponent));
		Assert.Equal (arena.inactivePosition.position, opponent.transform.position);
		Assert.True (opponent.GetComponent<Rigidbody> ().isKinematic && opponent.GetComponent<SAICSmartAICar> ().enabled);
		Assert.True (bar.gameObject.activeSelf);
		// currentOpponentCount must equal the number of pooled cars flagged active, so a recycled
		// car no longer counts.
		Assert.Equal (arena.allAiTransforms.Count (t => t.GetComponent<VoxelDamageManager> ().isActive), arena.currentOpponentCount);
	}

	// ---- the rules the arena rests on

	// The crash settings saved in the menu: at most two opponents, one every three seconds, and
	// none before the round is in game.
	[Fact]
	public void OpponentsComeOutOnlyInGameUpToTheSavedMaximum ()
	{
		PlayerPrefs.SetInt (P + "_maxOpponentsCar", 2);
		PlayerPrefs.SetInt (P + "_spawnDelayCar", 3);
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		EngineHost.LoadScene (SceneList.VoxelArena);
		// Six seconds pass before Play is clicked, and no opponent may appear in that time.
		EngineHost.RunSeconds (6f);
		VoxelArenaManager arena = ALRORIOSingleton<SimulatorManager>.I.GetComponent<VoxelArenaManager> ();
		Assert.Equal (0, arena.currentOpponentCount);
		EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ());
		// After 2.5 seconds in game one opponent is out. Six more seconds give the second, and
		// then the count stays at the saved maximum of 2.
		EngineHost.RunSeconds (2.5f);
		Assert.Equal (1, arena.currentOpponentCount);
		EngineHost.RunSeconds (6f);
		Assert.Equal (2, arena.currentOpponentCount);
		Assert.Equal (2, arena.allAiTransforms.Count (t => t.gameObject.activeSelf));
	}

	[Theory]
	[InlineData ("No", false, "Total Damage: $68", Exploder.ExplodeTargets.AllButSelf)]
	[InlineData ("Yes", false, "Total Damage: $34", Exploder.ExplodeTargets.SelfOnly)]
	[InlineData ("No", true, "Total Damage: $46", Exploder.ExplodeTargets.AllButSelf)]
	public void DamageScoresByTheModesDivision (string special, bool war, string label, Exploder.ExplodeTargets target)
	{
		PlayerPrefs.SetString (P + "isSpecial", special);
		VoxelArenaManager arena = Load ();
		// isItWar is set after Load, so only the score divisor changes; the exploder targets
		// checked below were already set when the scene loaded.
		arena.isItWar = war;
		// Each call adds its own rounded-up share, so two calls of 100 give 34 + 34 = $68 in
		// normal mode, 17 + 17 = $34 in special mode, and 23 + 23 = $46 in war.
		arena.UpdateScore (100);
		arena.UpdateScore (100);
		Assert.Equal (label, arena.scoreLabel.text);
		// Opponents' exploders hit everything but themselves in normal and war modes, and only
		// themselves in special mode.
		Assert.All (arena.allAiTransforms, t => Assert.Equal (target, t.Find ("Exploder").GetComponent<Exploder> ().ExplodeTarget));
	}

	[Fact]
	public void PlayerSmokesPastHalfHpAndIsCrushedAtTotalHp ()
	{
		PlayerPrefs.SetInt (P + "PlayerCoins", 200);
		VoxelArenaManager arena = Load ();
		EngineHost.RunSeconds (1f);
		// Scores $100 of damage (300 / 3). Together with the 200 saved coins, this is expected to
		// give 300 coins once the game ends.
		arena.UpdateScore (300);
		VoxelDamageManager player = arena.vdmPlayer;
		GameObject own = player.voxelVolume.gameObject;
		// The chunks passed are added to the player's destroyed count. The calls here total 1000,
		// and the slider reading 500 after 500 puts totalHP at 1000.
		player.UpdateChunks (500, own);
		EngineHost.Frame ();
		Assert.False (player.smokeParticle.activeSelf);
		Assert.Equal (500f, arena.playerSlider.value);
		// The 501st chunk passes half HP and turns the smoke on.
		player.UpdateChunks (1, own);
		Assert.True (player.smokeParticle.activeSelf);
		player.UpdateChunks (498, own);
		Assert.False (player.isDead);
		// The chunk that brings the total to 1000 kills the player.
		player.UpdateChunks (1, own);
		Assert.True (player.isDead);
		Assert.Equal ("Player crushed!", arena.redTextLabel.GetComponentInChildren<Text> ().text);

		// The round stays in game for between 2.9 and 3.1 seconds after the crash, then ends and
		// shows the game-over canvas.
		EngineHost.RunSeconds (2.9f);
		Assert.True (GameManager.I.inGame);
		EngineHost.RunSeconds (0.2f);
		Assert.False (GameManager.I.inGame);
		Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
		Assert.Equal (300, PlayerPrefs.GetInt (P + "PlayerCoins"));
	}

	static int Spawned (Transform spots)
	{
		// Counts the pickups spawned under each spot of a spawn group.
		return spots.Cast<Transform> ().Sum (s => s.GetComponentsInChildren<PowerUpVoxel> ().Length);
	}

	[Fact]
	public void PickupsBombsAndCoinsFillFreeSpotsAndActOnThePlayer ()
	{
		PowerUpManagerVoxel powerUps = null;
		// Replaces the arena's scene builder so that coins are enabled with three spots and at
		// most 2 coins. The manager is captured for later checks.
		EngineHost.RegisterScene (SceneList.VoxelArena, () => GameplayScenes.BuildRound (round => {
			GameplayScenes.VoxelArena (round);
			powerUps = round.simulator.GetComponent<PowerUpManagerVoxel> ();
			powerUps.useCoins = true;
			powerUps.maxCoins = 2;
			powerUps.coinSpawnPositions = GameplayScenes.Spots ("Coin Positions", 3, 12f, 1f);
			powerUps.coins = new[] { GameplayScenes.Prefab ("Coin", c => GameplayScenes.Pickup (c).isCoin = true) };
		}));
		VoxelArenaManager arena = Load ();
		EngineHost.RunSeconds (1.1f);
		// After 1.1 seconds each group has one pickup.
		Assert.Equal (new[] { 1, 1, 1 }, new[] { Spawned (powerUps.powerPositions), Spawned (powerUps.bombSpawnPositions), Spawned (powerUps.coinSpawnPositions) });
		EngineHost.RunSeconds (30f);
		// After 30 more seconds there are 2 powerups, 3 bombs and 2 coins. The coins stop at
		// maxCoins even though they have three spots.
		Assert.Equal (new[] { 2, 3, 2 }, new[] { Spawned (powerUps.powerPositions), Spawned (powerUps.bombSpawnPositions), Spawned (powerUps.coinSpawnPositions) });

		// Picked up by the player's car: boost, a third of the HP repaired, a coin; a bomb blows up
		// under it.
		GameObject car = GameManager.I.playerObject;
		Collider chasis = Chasis (car).GetComponent<Collider> ();
		PlayerHandler handler = car.GetComponent<PlayerHandler> ();
		VoxelDamageManager player = arena.vdmPlayer;
		PowerUpVoxel[] found = Object.FindObjectsOfType<PowerUpVoxel> ();
		float boost = handler.currentBoost;
		EngineHost.Trigger (found.First (p => p.giveBoost).GetComponent<Collider> (), chasis);
		Assert.Equal (boost + 50f, handler.currentBoost);
		Assert.Equal ("Boost added!!!", arena.greenTextLabel.GetComponentInChildren<Text> ().text);
		// Picking up the boost lowers the live powerup count from 2 to 1.
		Assert.Equal (1, powerUps.currentPowerups);

		int full = Voxels (player);
		// Blasts voxels off the player's car so that the health pickup can be seen rebuilding
		// them.
		player.voxelVolume.Explode (car.transform.position, 0.5f, 0, Exploder.ExplodeValueFilterOperation.GreaterThanOrEqualTo);
		player.destroyedChunks = 900;
		EngineHost.Trigger (found.First (p => p.giveHealth).GetComponent<Collider> (), chasis);
		// The pickup takes 333 off the 900 destroyed chunks and restores the voxel volume to full.
		Assert.Equal (567, player.destroyedChunks);
		Assert.Equal (full, Voxels (player));
		Assert.Equal ("33% HP repaired!!!", arena.greenTextLabel.GetComponentInChildren<Text> ().text);

		PowerUpVoxel coin = found.First (p => p.isCoin);
		EngineHost.Trigger (coin.GetComponent<Collider> (), chasis);
		// A collected coin hides its renderer.
		Assert.False (coin.GetComponent<MeshRenderer> ().enabled);

		PowerUpVoxel bomb = found.First (p => p.explode);
		// The velocity is zeroed first, so any motion seen afterwards can only come from the
		// bomb's blast.
		car.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		EngineHost.Trigger (bomb.GetComponent<Collider> (), chasis);
		Assert.NotEqual (Vector3.zero, car.GetComponent<Rigidbody> ().velocity);
		Assert.True (bomb.explodeParticle.activeSelf);
		Assert.Equal (2, powerUps.currentBombs);
		EngineHost.RunSeconds (0.2f);
		// After 0.2 seconds both collected powerups, the bomb and the coin have left their spots,
		// giving 0, 2 and 1.
		Assert.Equal (new[] { 0, 2, 1 }, new[] { Spawned (powerUps.powerPositions), Spawned (powerUps.bombSpawnPositions), Spawned (powerUps.coinSpawnPositions) });
	}

	// Two rams of the player's car within timeStepMax slow time; a second later (on the round's
	// clock) the combo's damage is recorded, green past the level's best.
	[Fact]
	public void ChainedRamsSlowTimeAndTheBestComboShowsGreenPastTheLevelsBest ()
	{
		PlayerPrefs.SetInt (P + "_bestComboScore", 50);
		VoxelArenaManager arena = Load ();
		// Seven seconds are run so that exactly one opponent is out to be rammed.
		EngineHost.RunSeconds (7f);
		GameObject opponent = arena.activeAiTransforms.Single ().gameObject, car = GameManager.I.playerObject;
		car.transform.position = opponent.transform.position + new Vector3 (0f, 0f, 3f);
		ComboManager combo = Object.FindObjectOfType<ComboManager> ();
		GameObject points = MenuHandlerGameplay.Instance.lostPointsLabel;
		VoxelDamageManager damage = opponent.GetComponent<VoxelDamageManager> ();
		int full = Voxels (damage);
		EngineHost.Collide (Chasis (car), Chasis (opponent), opponent.transform.position + new Vector3 (-0.6f, 0f, 1.5f));
		EngineHost.RunSeconds (0.5f);
		// A single ram does not slow time.
		Assert.Equal (1f, Time.timeScale);
		int first = full - Voxels (damage);
		EngineHost.Collide (Chasis (car), Chasis (opponent), opponent.transform.position + new Vector3 (0.6f, 0f, 1.5f));
		EngineHost.Frame ();
		int carved = full - Voxels (damage);
		// The second ram, on the opponent's other front side, comes within the combo window and
		// halves the time scale.
		Assert.Equal (0.5f, Time.timeScale);
		Assert.True (combo.crashSloMoCam.activeSelf && points.activeSelf);
		// The points label shows only the second ram's damage: the total carved minus the first
		// ram's share.
		Assert.Equal ("+ $" + (carved - first), points.GetComponentInChildren<Text> ().text);
		EngineHost.RunSeconds (1f);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (combo.crashSloMoCam.activeSelf);
		// Once time returns to normal, the best combo records both rams' damage. The label turns
		// green because that beats the saved best of 50.
		Assert.Equal ("Max Combo Damage: $" + carved, combo.maxDamageLabel.GetComponentInChildren<Text> ().text);
		Assert.Equal (Color.green, combo.maxDamageLabel.GetComponent<Image> ().color);
	}

	// In the arena, where ComboManager sets the time scale every frame.
	[Fact]
	public void PauseHoldsTheArenaUntilResume ()
	{
		Load ();
		EngineHost.RunSeconds (1f);
		EngineHost.Click (GameObject.Find ("Pause").GetComponent<Button> ());
		// A full second passes while paused, to show the pause survives the per-frame time-scale
		// updates.
		EngineHost.RunSeconds (1f);
		Assert.Equal (0f, Time.timeScale);
		EngineHost.Click (GameObject.Find ("Resume").GetComponent<Button> ());
		EngineHost.Frame ();
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void FractalHitBoxesBlastTheirPartOfTheVolumeUpToMaxHits ()
	{
		VoxelFractal fractal = null;
		GameObject ram = null, floor = null;
		EngineHost.Build (() => {
			// A VoxelParticleSystem is added to the scene along with the volume.
			new GameObject ("Voxel Particle System").AddComponent<VoxelParticleSystem> ();
			GameObject wall = new GameObject ("Wall");
			GameObject volume = new GameObject ("Volume");
			volume.tag = "PicaVoxelVolume";
			volume.transform.SetParent (wall.transform);
			Volume v = volume.AddComponent<Volume> ();
			// A 9-voxel cube with voxels 0.2 units wide; the fractal splits it into hit boxes.
			v.XSize = v.YSize = v.ZSize = 9;
			v.VoxelSize = 0.2f;
			fractal = volume.AddComponent<VoxelFractal> ();
			fractal.exploder = new GameObject ("Exploder").AddComponent<Exploder> ();
			fractal.exploder.transform.SetParent (wall.transform);
			fractal.exploder.ExplosionRadius = 0.3f;
			fractal.maxHitCount = 2;
			ram = new GameObject ("Ram");
			ram.AddComponent<BoxCollider> ();
			floor = new GameObject ("Floor");
			floor.tag = "MapFloor";
			floor.AddComponent<BoxCollider> ();
		});
		EngineHost.Frame ();
		ChildHitBox[] boxes = fractal.GetComponentsInChildren<ChildHitBox> ();
		// 27 boxes, three along each axis, each tagged MapFloor and allowed 2 hits.
		Assert.Equal (27, boxes.Length);
		Assert.Equal (27, fractal.boxColliders.Count);
		Assert.All (boxes, b => Assert.True (b.tag == "MapFloor" && b.maxHits == 2));

		Volume volume = fractal.picaVolume;
		int full = volume.GetCurrentFrame ().CountVoxels ();
		// Contact with an object tagged MapFloor carves nothing.
		EngineHost.Collide (boxes[1].gameObject, floor, boxes[1].transform.position);
		Assert.Equal (full, volume.GetCurrentFrame ().CountVoxels ());

		BoxCollider box = boxes[0].GetComponent<BoxCollider> ();
		// A ram at a box's centre removes the voxel there, and one hit leaves the box enabled.
		EngineHost.Collide (boxes[0].gameObject, ram, box.bounds.center);
		Assert.True (volume.GetCurrentFrame ().CountVoxels () < full);
		Assert.False (volume.GetVoxelAtWorldPosition (box.bounds.center).Value.Active);
		Assert.True (box.enabled);
		// The second hit comes 0.6 seconds later and uses up maxHits, disabling the box until
		// ResetColliders re-enables every box.
		EngineHost.RunSeconds (0.6f);
		EngineHost.Collide (boxes[0].gameObject, ram, box.bounds.center);
		Assert.False (box.enabled);
		fractal.ResetColliders ();
		Assert.True (box.enabled);

		// The floor's touch wore off; a shell's blast of the default radius takes the exploder's.
		Vector3 centre = boxes[1].GetComponent<BoxCollider> ().bounds.center;
		// Box 1, touched earlier only by the floor, is carved by a ram like any other box.
		EngineHost.Collide (boxes[1].gameObject, ram, centre);
		Assert.False (volume.GetVoxelAtWorldPosition (centre).Value.Active);
		int left = volume.GetCurrentFrame ().CountVoxels ();
		// With no radius given, the blast uses the exploder's 0.3 radius, wider than one 0.2
		// voxel, so more than one voxel goes.
		boxes[2].EnteredCollision (boxes[2].GetComponent<BoxCollider> ().bounds.center);
		Assert.True (volume.GetCurrentFrame ().CountVoxels () < left - 1);
	}

	[Fact]
	public void SmartColliderTakesTheMeshOfItsFrontOrBackChunk ()
	{
		Mesh[] meshes = { new Mesh (), new Mesh () };
		MeshCollider front = null, back = null;
		EngineHost.Build (() => {
			// Two chunks are made in order, holding meshes[0] and then meshes[1].
			GameObject chunks = new GameObject ("Chunks");
			foreach (Mesh mesh in meshes) {
				GameObject chunk = new GameObject ("Chunk");
				chunk.transform.SetParent (chunks.transform);
				chunk.AddComponent<MeshFilter> ().sharedMesh = mesh;
			}
			foreach (bool isFront in new[] { true, false }) {
				GameObject go = new GameObject (isFront ? "Front" : "Back");
				MeshCollider collider = go.AddComponent<MeshCollider> ();
				SmartCollider smart = go.AddComponent<SmartCollider> ();
				smart.chunkContainer = chunks;
				smart.isFront = isFront;
				if (isFront) front = collider; else back = collider;
			}
		});
		// After 1.1 seconds the front collider is expected to hold the last chunk's mesh and the
		// back collider the first chunk's.
		EngineHost.RunSeconds (1.1f);
		Assert.Same (meshes[1], front.sharedMesh);
		Assert.Same (meshes[0], back.sharedMesh);
	}
}
