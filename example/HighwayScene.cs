/*
 * The highway scene as its scene file holds it, on the round GameplayScenes.BuildRound makes:
 * HighwayManager on the SimulatorManager object with its road parts (laid blockLenght apart from
 * the road start), the traffic lines of the one-way and of the two-way road (the saved game type
 * picks one), the road objects (coins, fuel, repair and speed pickups), the zombies that stroll on
 * the road and the checkpoint laid ahead. Each level is played against the clock, which each
 * checkpoint winds back. The HUD shows the zombies hit, the red label, the distance (HighwayUI),
 * the player's HP and fuel; HighwayHandler pays the near misses. CoinsPooling keeps coins ahead on
 * the lanes; CollectableObjets shows and spins the pickups placed along the road. The camera is a
 * rig tagged MainCamera with the gameplay camera as its child; the rig takes the orbit camera of
 * the round's end.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public static class HighwayScene {

	public const float BlockLength = 100f;
	public const int Lanes = 4;

	public static void Build (GameplayScenes.Round round) {
		Transform hud = round.hud;
		GameplayScenes.CameraRig (round);
		foreach (GameObject level in round.levels) {
			level.GetComponent<LevelTime> ().isEnabled = true;
		}

		HighwayManager highway = round.simulator.gameObject.Add<HighwayManager> ();
		highway.enemyType = HighwayManager.Type.Highway;
		highway.alwaysGas = true;
		highway.initialPosition = GameplayScenes.At ("Road Start", null, Vector3.zero);
		highway.roadParent = GameplayScenes.Obj ("Road", null).transform;
		highway.blockLenght = BlockLength;
		highway.roadParts = new GameObject[4];
		for (int i = 0; i < highway.roadParts.Length; i++) {
			highway.roadParts[i] = GameplayScenes.Prefab ("Road Part " + (i + 1), RoadPart);
		}
		highway.linesParent1 = TrafficLines ("Traffic Lines One Way", false);
		highway.linesParent2 = TrafficLines ("Traffic Lines Two Way", true);
		highway.maxPooledCars = 8;

		GameObject coin = RoadPickup ("Highway Coin", p => { p.isCoin = true; p.gameObject.Add<Coin> (); });
		highway.roadObjects = new GameObject[] {
			coin, coin,
			RoadPickup ("Fuel Can", p => { p.isFuel = true; p.coinValue = 5; }),
			RoadPickup ("Repair Kit", p => { p.giveHealth = true; p.coinValue = 100; }),
			RoadPickup ("Speed", p => p.giveBoost = true),
		};
		highway.maxLeftX = -7f;
		highway.maxRightX = 7f;
		highway.spawnPosY = 1f;

		highway.useRoadChars = true;
		highway.roadChars.Add (GameplayScenes.Prefab ("Highway Zombie", Zombie));
		highway.maxChars = 4;
		highway.maxCharLeftX = -7f;
		highway.maxCharRightX = 7f;

		highway.checkPointPrefab = GameplayScenes.Prefab ("Highway Checkpoint", root => {
			root.tag = "Checkpoint";
			root.Add<MeshFilter> ();
			root.Add<MeshRenderer> ();
			BoxCollider gate = root.Add<BoxCollider> ();
			gate.size = new Vector3 (20f, 6f, 2f);
			gate.isTrigger = true;
		});

		// HighwayHandler looks for traffic (the TrafficCars layer) beside the car for near misses.
		HighwayHandler handler = GameplayScenes.Sound ("HighwayHandler", null, null).gameObject.Add<HighwayHandler> ();
		handler.trafficCarsLayer = 1 << LayerMask.NameToLayer ("TrafficCars");
		handler.nearMissClips = new AudioClip[] { GameplayScenes.Clip ("Near Miss 1", 0.8f), GameplayScenes.Clip ("Near Miss 2", 0.8f) };

		highway.scoreLabel = GameplayScenes.Txt ("Zombies Label", hud, "");
		// Active and blank until first used: HighwayManager looks its text up in Start.
		highway.redTextLabel = GameplayScenes.Obj ("Red Label", hud);
		GameplayScenes.Txt ("Red Text", highway.redTextLabel.transform, "");
		highway.slipperyAlertLabel = GameplayScenes.Txt ("Slippery Alert", hud, "Slippery road!").gameObject;
		highway.slipperyAlertLabel.SetActive (false);
		highway.playerSlider = GameplayScenes.Obj ("Player HP", hud).Add<Slider> ();
		highway.useFuel = true;
		highway.playerGasSlider = GameplayScenes.Obj ("Fuel", hud).Add<Slider> ();
		Text distance = GameplayScenes.Txt ("Distance Label", hud, "");
		distance.gameObject.Add<HighwayUI> ().speedLabel = distance;

		CoinsPooling pool = GameplayScenes.Obj ("Coins Pool", null).Add<CoinsPooling> ();
		pool.coins = new GameObject[] { coin, coin };
		pool.trafficCarsSpawnLines = new Transform[Lanes];
		for (int i = 0; i < Lanes; i++) {
			pool.trafficCarsSpawnLines[i] = highway.linesParent1.GetChild (i);
		}

		CollectableObjets collectables = GameplayScenes.Obj ("Collectables", null).Add<CollectableObjets> ();
		collectables.batteryName = "Battery";
		collectables.twentyFiveDollarsName = "Coins 25";
		collectables.fiftyDollarsName = "Coins 50";
		collectables.hundredDollarsName = "Coins 100";
		collectables.fiveHundredDollarsName = "Coins 500";
		string[] names = { "Battery", "Coins 25", "Coins 50", "Coins 100", "Coins 500" };
		for (int i = 0; i < names.Length; i++) {
			Transform pickup = GameplayScenes.At (names[i], collectables.transform, new Vector3 (-4f + 2f * i, 1f, 20f + 40f * i));
			GameObject model = GameplayScenes.Obj ("Model", pickup);
			model.Add<MeshFilter> ();
			model.Add<MeshRenderer> ();
		}
	}

	// Lanes 4 units apart across the road; on the two-way road the left two come the other way.
	static Transform TrafficLines (string name, bool twoWay) {
		Transform parent = GameplayScenes.Obj (name, null).transform;
		for (int i = 0; i < Lanes; i++) {
			Transform line = GameplayScenes.At ("Line " + (i + 1), parent, new Vector3 (-6f + 4f * i, 0.5f, 0f));
			if (twoWay && i < 2) {
				line.rotation = Quaternion.Euler (0f, 180f, 0f);
			}
		}
		return parent;
	}

	// A block of road from its position forward.
	static void RoadPart (GameObject root) {
		root.Add<MeshFilter> ();
		root.Add<MeshRenderer> ();
		BoxCollider ground = root.Add<BoxCollider> ();
		ground.center = new Vector3 (0f, -0.5f, BlockLength / 2f);
		ground.size = new Vector3 (20f, 1f, BlockLength);
	}

	// The road's pickups stay in the pool, so they are moved ahead rather than destroyed.
	static GameObject RoadPickup (string name, System.Action<PowerUpVoxel> kind) {
		return GameplayScenes.Prefab (name, root => {
			PowerUpVoxel pickup = GameplayScenes.Pickup (root);
			pickup.destroyAfter = false;
			kind (pickup);
		});
	}

	// The zombie of the shooter with the trigger VoxelEnemy switches on for the highway.
	static void Zombie (GameObject root) {
		ZombieScene.Zombie (root);
		BoxCollider trigger = root.Add<BoxCollider> ();
		trigger.center = new Vector3 (0f, 0.9f, 0f);
		trigger.size = new Vector3 (1f, 1.8f, 1f);
		trigger.enabled = false;
		root.GetComponent<VoxelEnemy> ().highwayTriggerCollider = trigger;
	}
}
