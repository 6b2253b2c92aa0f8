using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HighwayTests
{
	const string P = Vehicles.PrefsPrefix;
	GameObject car;
	HighwayManager highway;

	public HighwayTests ()
	{
		EngineHost.Reset ();
		EngineHost.RegisterScenes (SceneList.BuildList ());
		GameplayScenes.Register ();
	}

	// The round the menu starts with the first highway car, the difficulty and game type saved
	// unless -1: the scene loads and Play is tapped.
	HighwayManager Load (int difficulty = -1, int gameType = -1)
	{
		PlayerPrefs.SetString (P + "SelectedLevelGameObjectName", "Level 1");
		PlayerPrefs.SetInt (P + "SelectedGameType", (int)ModeSettings.Type.Highway);
		PlayerPrefs.SetInt (P + "CarIndex", 10);
		PlayerPrefs.SetInt (P + "RealPlayerIndex", 10);
		if (difficulty >= 0) {
			PlayerPrefs.SetInt (P + "_difficultyLevelIndex", difficulty);
		}
		if (gameType >= 0) {
			PlayerPrefs.SetInt (P + "_GameType", gameType);
		}
		EngineHost.LoadScene (SceneList.Highway);
		EngineHost.Frame ();
		EngineHost.Click (GameObject.Find ("Play").GetComponent<Button> ());
		car = GameManager.I.playerObject;
		return highway = HighwayManager.I;
	}

	// Runs that much game time, the car going forward at speed (m/s) while its controller drives.
	void Drive (float seconds, float speed = 30f)
	{
		VehicleController controller = car.GetComponent<VehicleController> ();
		for (float end = Time.time + seconds - 0.001f; Time.time < end;) {
			if (controller.enabled && controller.throttleInput > 0f) {
				car.transform.position += car.transform.forward * speed * EngineHost.FrameStep * Time.timeScale;
			}
			EngineHost.Frame ();
		}
	}

	void Touch (Collider collider)
	{
		EngineHost.Trigger (collider, car.transform.Find ("Chasis").GetComponent<Collider> ());
	}

	void HitZombie (int index)
	{
		Touch (highway.activeRoadChars[index].GetComponent<VoxelEnemy> ().highwayTriggerCollider);
	}

	string Red ()
	{
		return highway.redTextLabel.GetComponentInChildren<Text> (true).text;
	}

	GameObject RoadObject (string name)
	{
		return highway.activeObjects.First (o => o.name == name + "(Clone)");
	}

	// ---- 19. Highway

	[Fact]
	public void HighwayRoundIsDrivenHitsZombiesAndEndsOutOfFuel ()
	{
		Load ();
		Assert.Equal ("Zombies hit: 0", highway.scoreLabel.text);
		Assert.Equal (new[] { 0f, 100f, 200f, 300f }, highway.activeRoadParts.Select (r => r.transform.position.z));
		Assert.All (highway.activeRoadParts, r => Assert.Same (highway.roadParent, r.transform.parent));
		Assert.Equal (8, highway.activeCars.Length);
		Assert.All (highway.activeCars, c => Assert.Equal (highway.activeTrafficLines[c.GetComponent<TrafficCarController> ().lineIndex].position.x, c.transform.position.x));
		Assert.All (highway.activeCars, c => Assert.InRange (c.transform.position.z, 25f, 51f));
		Assert.Equal (4, highway.activeRoadChars.Count);
		// The zombies stand at the characters' height (0), not the road objects' (1).
		Assert.All (highway.activeRoadChars, c => Assert.Equal (0f, c.transform.position.y));
		// Never upgraded, the car has its starting fuel, 15.
		Assert.Equal (15f, highway.playerGasSlider.maxValue);
		Assert.Equal (1f, car.GetComponent<VehicleController> ().throttleInput);

		// Traffic drives its lane; a zombie hit by the car flies apart and is counted.
		GameObject traffic = highway.activeCars[0];
		float trafficZ = traffic.transform.position.z;
		Drive (2.5f);
		Assert.InRange (traffic.transform.position.z - trafficZ, 37f, 38f);
		Assert.InRange (highway.distancePassed, 74.9f, 75.1f);
		Assert.Equal ("Distance: 00" + (int)highway.distancePassed + "m", GameObject.Find ("Distance Label").GetComponent<Text> ().text);
		VoxelEnemy zombie = highway.activeRoadChars[0].GetComponent<VoxelEnemy> ();
		HitZombie (0);
		Assert.True (zombie.isDead);
		Assert.All (zombie.picaVoxelParts, p => Assert.NotNull (p.GetComponent<Rigidbody> ()));
		Assert.Equal ("Zombies hit: 1", highway.scoreLabel.text);
		Assert.Equal ("Zombie hit!!!", Red ());

		// Crashing into a car marks it crashed and costs the player HP.
		traffic.transform.position = car.transform.position + new Vector3 (0f, 0f, 3.2f);
		EngineHost.Collide (car, traffic, car.transform.position + new Vector3 (0f, 0f, 1.5f));
		EngineHost.Frame ();
		Assert.True (traffic.GetComponent<TrafficCarController> ().crashed);
		int chunks = highway.vdmPlayer.destroyedChunks;
		Assert.True (chunks > 0);
		Assert.Equal (1000 - chunks, highway.playerSlider.value);
		Assert.Equal (1000f, highway.playerSlider.maxValue);

		// The zombie comes back; road, traffic (rebuilt) and objects left behind come back ahead.
		Drive (3f);
		Assert.False (zombie.isDead);
		Assert.True (zombie.highwayTriggerCollider.enabled);
		Assert.All (zombie.picaVoxelParts, p => Assert.Null (p.GetComponent<Rigidbody> ()));
		Assert.Equal (new[] { 400f, 100f, 200f, 300f }, highway.activeRoadParts.Select (r => r.transform.position.z));
		Assert.False (traffic.GetComponent<TrafficCarController> ().crashed);
		Assert.Equal (0, traffic.GetComponent<VoxelDamageManager> ().destroyedChunks);
		// (Checked each second, what is over blockLenght / 6 + 10 behind.)
		float z = car.transform.position.z;
		Assert.All (highway.activeCars, c => Assert.True (c.transform.position.z > z - 45f));
		Assert.All (highway.activeObjects, o => Assert.True (o.transform.position.z > z - 60f));

		// Fuel runs out after 15 s: the car stops, the orbit camera circles it, then the round ends.
		Drive (9.6f);
		Assert.Equal (0f, highway.playerGasSlider.value);
		Assert.True (highway.outOfFuel);
		Assert.Equal (0.5f, Time.timeScale);
		Assert.False (car.GetComponent<VehicleController> ().enabled);
		Assert.False (MenuHandlerGameplay.Instance.gameplayCanvas.activeSelf);
		OrbitCamera orbit = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<OrbitCamera> ();
		Assert.Same (car.transform, orbit.target);
		Assert.False (GameManager.I.vcc.enabled);
		int distance = (int)highway.distancePassed;
		Drive (4f);
		Assert.False (GameManager.I.inGame);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (distance + 100, PlayerPrefs.GetInt (P + "PlayerCoins"));
		EngineHost.RunSeconds (3f);
		Assert.Equal ("Best so far: $" + (distance + 100), GameObject.Find ("Best Round").GetComponent<Text> ().text);
		Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
	}

	// The earning factor is (difficultyValue - 2) / 10, less 0.1 on the one-way road (type 0) or
	// plus 0.2 on the two-way road; difficultyValue is the saved difficulty x 2 + maxPooledCars (8).
	[Theory]
	[InlineData (-1, -1, 8, false, "Near miss! $50+", "Near miss! $100+", 50)]
	[InlineData (1, 1, 10, true, "Near miss! $100+", "Near miss! $200+", 100)]
	public void EarningsFollowGameTypeAndDifficulty (int difficulty, int gameType, int cars, bool twoWay, string nearMiss, string doubled, int coinPay)
	{
		Load (difficulty, gameType);
		Assert.Equal (cars, highway.activeCars.Length);
		Assert.Same (twoWay ? highway.linesParent2 : highway.linesParent1, highway.trafficSpawnParent);
		Assert.All (highway.activeCars, c => Assert.Equal (highway.activeTrafficLines[c.GetComponent<TrafficCarController> ().lineIndex].rotation, c.transform.rotation));

		// A car 3 m beside is a near miss, once; an oncoming one pays double.
		highway.activeCars[0].transform.position = car.transform.position + new Vector3 (3f, 0f, 0f);
		highway.activeCars[0].transform.rotation = Quaternion.identity;
		EngineHost.Frame ();
		Assert.Equal (nearMiss, Red ());
		Assert.True (HighwayHandler.Instance.GetComponent<AudioSource> ().isPlaying);
		highway.activeCars[1].transform.position = car.transform.position - new Vector3 (3f, 0f, 0f);
		highway.activeCars[1].transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		EngineHost.Frame ();
		Assert.Equal (doubled, Red ());
		Assert.Equal (coinPay * 3, highway.nearMissScore);

		// A coin pays 100 x the factor and moves ahead, shown again.
		GameObject coin = RoadObject ("Highway Coin");
		float z = coin.transform.position.z;
		Touch (coin.GetComponent<Collider> ());
		Assert.Equal (coinPay, highway.sessionScore);
		Assert.InRange (coin.transform.position.z - z, 25f, 60f);
		Assert.True (coin.GetComponent<MeshRenderer> ().enabled && coin.GetComponent<Collider> ().enabled);
	}

	[Fact]
	public void FuelAndRepairRefillUpToTheirLimits ()
	{
		PlayerPrefs.SetFloat (P + "UpgradeValue_1_10", 12f);
		Load ();
		EngineHost.RunSeconds (3.1f);
		Assert.Equal (9f, highway.playerGasSlider.value);
		// A can of 5 fills up to the starting 12 only.
		GameObject can = RoadObject ("Fuel Can");
		Touch (can.GetComponent<Collider> ());
		EngineHost.RunSeconds (1f);
		Assert.Equal (11f, highway.playerGasSlider.value);
		EngineHost.RunSeconds (4f);
		highway.FuelPowerUp (can);
		EngineHost.RunSeconds (1f);
		Assert.Equal (11f, highway.playerGasSlider.value);

		// A repair kit of 100 takes back 100 destroyed chunks, down to none.
		highway.vdmPlayer.destroyedChunks = 150;
		GameObject kit = RoadObject ("Repair Kit");
		Touch (kit.GetComponent<Collider> ());
		Assert.Equal (50, highway.vdmPlayer.destroyedChunks);
		EngineHost.Frame ();
		Assert.Equal (950f, highway.playerSlider.value);
		highway.RepairPowerUp (kit);
		Assert.Equal (0, highway.vdmPlayer.destroyedChunks);
	}

	[Fact]
	public void ZombieHitsChainIntoCombosOnlyInPlay ()
	{
		Load ();
		GameManager.I.inGame = false;
		HitZombie (0);
		Assert.Equal ("Zombies hit: 0", highway.scoreLabel.text);
		GameManager.I.inGame = true;

		HitZombie (1);
		EngineHost.RunSeconds (2f);
		HitZombie (2);
		Assert.Equal ("Zombie combo!! X2", Red ());
		EngineHost.RunSeconds (2.9f);
		HitZombie (3);
		Assert.Equal ("Zombie combo!! X3", Red ());
		Assert.Equal (0, highway.biggestCombo);

		// Three seconds with no hit close the chain; the next hit starts a new one.
		EngineHost.RunSeconds (3.1f);
		Assert.Equal (3, highway.biggestCombo);
		Assert.Equal (0, highway.comboHitsTotal);
		HitZombie (1);
		Assert.Equal ("Zombie hit!!!", Red ());
		Assert.Equal ("Zombies hit: 4", highway.scoreLabel.text);
		EngineHost.RunSeconds (3.1f);
		Assert.Equal (3, highway.biggestCombo);
	}

	[Fact]
	public void CheckpointAddsTimeAndLosingAllHpEndsWithABlast ()
	{
		Load ();
		EngineHost.RunSeconds (1.1f);
		GameObject checkpoint = GameObject.Find ("Highway Checkpoint(Clone)");
		Assert.Equal (1400f, checkpoint.transform.position.z);
		Assert.Equal (60f, TimeManager.I.timeToComplete);
		Drive (1f);
		Touch (checkpoint.GetComponent<Collider> ());
		Assert.Equal (105f, TimeManager.I.timeToComplete);
		float z = car.transform.position.z;
		EngineHost.RunSeconds (1.1f);
		// Each checkpoint reached lays the next one a further speedStep (2) ahead.
		Assert.Equal (1402f + z, checkpoint.transform.position.z, 2);

		// The last chunk lost: three seconds later the car blows up, four more and the round ends.
		VoxelDamageManager damage = highway.vdmPlayer;
		damage.destroyedChunks = damage.totalHP - 1;
		GameObject traffic = highway.activeCars[0];
		traffic.transform.position = car.transform.position + new Vector3 (0f, 0f, 3.2f);
		EngineHost.Collide (car, traffic, car.transform.position + new Vector3 (0f, 0f, 1.5f));
		EngineHost.RunSeconds (3.1f);
		Assert.True (damage.explosionParticle.activeSelf);
		Assert.False (highway.outOfFuel);
		Assert.True (GameManager.I.inGame);
		EngineHost.RunSeconds (4f);
		Assert.False (GameManager.I.inGame);
		Assert.True (damage.fireParticle.activeSelf);
		Assert.True (MenuHandlerGameplay.Instance.gameoverCanvas.activeSelf);
	}

	[Fact]
	public void PooledCoinsStayAheadAndCollectablesShowAndSpinNearThePlayer ()
	{
		Load ();
		Transform pool = GameObject.Find ("Coins Pool").transform;
		Assert.Equal (2, pool.childCount);
		Vector3[] placed = pool.Cast<Transform> ().Select (c => c.position).ToArray ();
		EngineHost.Frame ();
		Assert.Equal (placed, pool.Cast<Transform> ().Select (c => c.position));
		float[] lanes = highway.linesParent1.Cast<Transform> ().Select (l => l.position.x).ToArray ();
		foreach (Transform coin in pool) {
			Assert.Contains (coin.position.x, lanes);
			Assert.InRange (coin.position.z, 100f, 5000f);
		}
		Transform first = pool.GetChild (0);
		first.gameObject.SetActive (false);
		car.transform.position = new Vector3 (0f, 0.5f, first.position.z + 21f);
		EngineHost.Frame ();
		Assert.True (first.gameObject.activeSelf);
		Assert.InRange (first.position.z - car.transform.position.z, 100f, 5000f);

		// The pickups along the road are tagged by name; within 50 they show, within 30 they spin.
		Transform collectables = GameObject.Find ("Collectables").transform;
		Assert.Equal (new[] { "Battery", "TwentyFiveCoins", "FiftyCoins", "HundredCoins", "FiveHundredCoins" }, collectables.Cast<Transform> ().Select (t => t.tag));
		car.transform.position = new Vector3 (0f, 0.5f, 100f);
		EngineHost.RunSeconds (0.2f);
		Transform[] models = collectables.Cast<Transform> ().Select (t => t.GetChild (0)).ToArray ();
		Assert.Equal (new[] { false, true, true, true, false }, models.Select (m => m.GetComponent<MeshRenderer> ().enabled));
		Assert.Equal (new[] { false, false, true, false, false }, models.Select (m => m.localRotation != Quaternion.identity));
	}
}
