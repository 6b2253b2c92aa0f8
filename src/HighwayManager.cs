/*
 * Runs an endless-highway session. Start reads the saved difficulty and game type, picks a lane
 * set, and then creates road blocks, traffic cars, road objects and optional roadside characters.
 * It also starts one-second InvokeRepeating loops that move anything left behind the player back
 * ahead of it. Update tracks distance, the health bar, forced throttle and the combo timer that
 * AddCharHit feeds. Coins, near misses and character hits add score, each scaled by earningFactor.
 * Damage, empty fuel or outside callers reach DestroyPlayerEnd, which plays one of two slow-motion
 * endings and then ends the game as a fail.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HighwayManager : ALRORIOSingleton<HighwayManager>
{
	/// <summary>
	/// Start casts this to int and passes it to PlayersList to choose the opponent list that
	/// traffic prefabs are drawn from.
	/// </summary>
	public enum Type
	{
		Car,
		Heli,
		Airplane,
		Tank,
		Bike,
		Weapon,
		Character,
		Hover,
		Highway
	}
	public Type enemyType;

	[Header("Road References")]
	public GameObject[] roadParts;
	public GameObject[] activeRoadParts;
	public Transform initialPosition;
	public Transform roadParent;

	[Header("Input config")]
	public bool alwaysGas;

	[Header ("Road Config")]
	public float blockLenght;
	public int pooledRoadCount;
	/// <summary>
	/// How far past a road block's far end the player must be before RepositionRoadBlocks moves
	/// that block ahead.
	/// </summary>
	public float blockRepoDist = 10;
	public int poolableRoadMax = 4;
	[Header ("Road Objects")]
	public GameObject[] roadObjects;
	public GameObject[] activeObjects;
	public float maxLeftX;
	public float maxRightX;
	public float minObjectAhead = 25;
	public float maxObjectAhead = 50;
	public float spawnPosY;

	[Header ("Road Characters")]
	public bool useRoadChars;
	public List<GameObject> roadChars = new List<GameObject>();
	public List<GameObject> activeRoadChars = new List<GameObject>();
	public int poolSize = 12;
	public int maxChars = 8;
	public float minCharAhead = 25f;
	public float maxCharAhead = 50f;
	public int charsHit;
	public float maxCharLeftX;
	public float maxCharRightX;
	public float spawnCharPosY;

	[Header("Combo stuff")]
	public bool comboStarted;
	/// <summary>
	/// Seconds left in the current combo. Update counts it down, and each hit in AddCharHit resets
	/// it to comboChainTime.
	/// </summary>
	private float comboTimer;
	public int comboHitsTotal;
	public int biggestCombo;
	public float comboChainTime = 3f;

	[Header ("Traffic Config")]
	public bool noCars;
	public GameObject[] activeCars;
	public Transform trafficSpawnParent;
	public Transform linesParent1;
	public Transform linesParent2;
	public Transform[] activeTrafficLines;
	public float minCarAhead = 25f;
	public float maxCarAhead = 50f;
	public int pooledCarCount;
	public int maxPooledCars = 10;
	public float trafficRepoDist = 10f;

	[Header ("Score & Other")]
	public float distancePassed;
	public int nearMissScore;
	public int nearMissValue = 100;
	public int sessionScore;
	public int typeValue;
	/// <summary>
	/// Set in Start to the saved difficulty index × 2 + maxPooledCars. It is both the number of
	/// traffic cars and the base of earningFactor.
	/// </summary>
	public int difficultyValue;
	/// <summary>
	/// Multiplier applied to coin and near-miss rewards.
	/// </summary>
	public float earningFactor = 1;
	public float timeScaleEnd = 0.5f;

	[Header ("UI references")]
	public GameObject slipperyAlertLabel;
	public Text scoreLabel;
	public GameObject redTextLabel;
	private Text redText;

	[Header ("Player Config")]
	public int realPlayerIndex;
	public VoxelDamageManager vdmPlayer;
	public int maxDamage;
	public float defaultTireFric;
	public Slider playerSlider;
	public bool useFuel;
	public Slider playerGasSlider;
	/// <summary>
	/// Upper limit for FuelPowerUp refills.
	/// </summary>
	private int startingPlayerFuel;
	private int playerFuel;
	public bool outOfFuel;
	/// <summary>
	/// Latch that lets DestroyPlayerEnd start an ending coroutine only once.
	/// </summary>
	private bool playerEnding;

	[Header ("The end!")]
	public Camera mainCam;
	public OrbitCamera oc;
	public EVP.VehicleCameraController vcc;

	[Header ("Time Chase Mode")]
	public float startingTime = 60f;
	public float startingAvgSpeed = 84f;
	public float maxAvgSpeed = 118f;
	public float speedStep = 2f;
	public float timePerCheckPoint = 45;
	public float currentSpeedStep;
	public GameObject checkPointPrefab;
	private GameObject spawnedCheckpoint;
	public Vector3 checkPointPos;

	void Start () {

		// Must run before PoolTrafficCars, which picks prefabs through the activeOpponentIndexes
		// this fills.
		PlayersList.Instance.CreateActiveOpponentListByMode((int)enemyType);

		realPlayerIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "RealPlayerIndex");

		if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_difficultyLevelIndex"))
		{
			// Difficulty index 1 with maxPooledCars 10 gives 12 cars. Without a saved key the
			// count is just maxPooledCars.
			difficultyValue = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_difficultyLevelIndex") * 2 + maxPooledCars;		}
		else
		{
			difficultyValue = maxPooledCars;
		}

		//ZOMBIE CHARS COUNT
		charsHit = 0;
		scoreLabel.text = "Zombies hit: " + charsHit;

		if(PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "_GameType"))
		{
			typeValue = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_GameType");
		}
		else
		{
			typeValue = 0;
		}
		Debug.Log("_GameType; typeValue:" + typeValue);
		float mod = 0;
		// Game type 0 uses the first lane set and lowers earnings by 0.1. Any other value uses the
		// second set and raises them by 0.2.
		if(typeValue == 0)
		{
			trafficSpawnParent = linesParent1;
			mod = -0.1f;
		}
		else
		{
			trafficSpawnParent = linesParent2;
			mod = 0.2f;
		}
		// The int subtraction happens before the float division: 12 cars with type 0 give (12 - 2)
		// / 10 - 0.1 = 0.9.
		earningFactor = (difficultyValue - 2) / 10f + mod;

		// Lanes must be filled first, because PoolTrafficCars and PoolRoadStuff pick random
		// entries from activeTrafficLines.
		PoolTrafficLines();
		PoolRoadGameObjects();
		if(useRoadChars)
		{
			PoolRoadChars();
		}
		// The repositioning loops start after 3 s and then repeat every second. Each run reads the
		// player's current z.
		InvokeRepeating("RepositionRoadBlocks", 3f, 1f);
		if(!noCars)
		{
			PoolTrafficCars();
			InvokeRepeating("ManageTraffic", 3f, 1f);
		}
		// AssignData reads player components at once and finds the camera 2 s later.
		StartCoroutine(AssignData());

		PoolRoadStuff();
		InvokeRepeating("ManageStuff", 3f, 1f);

		redText = redTextLabel.GetComponentInChildren<Text>();
		// The first checkpoint is placed after a 1 s wait.
		StartCoroutine(SetupCheckPoint());
	}

	void Update()
	{
		if(GameManager.I.playerObject != null && GameManager.I.inGame)
		{
			// Distance is measured only along z from the spawner's start point.
			distancePassed = GameManager.I.playerObject.transform.position.z - SceneVehicleSpawner.Instance.startingPosition.position.z;
		}

		if(GameManager.I.inGame && vdmPlayer)
		{
			// The bar shows the remaining hit points. Damage and repairs change destroyedChunks.
			playerSlider.value = vdmPlayer.totalHP - vdmPlayer.destroyedChunks;
		}

		if(alwaysGas && vdmPlayer)
		{
			// Forces full throttle every frame. KinematicEndNoFuel clears alwaysGas.
			vdmPlayer.GetComponent<EVP.VehicleController>().throttleInput = 1;
		}


		if(comboStarted)
		{
			comboTimer -= Time.deltaTime;
			// With comboChainTime 3, hits at 0 s and 2 s keep the combo alive until 5 s. It then
			// ends, and its count is kept if it is the largest so far.
			if(comboTimer <= 0)
			{
				comboTimer = 0;
				comboStarted = false;
				if(comboHitsTotal > biggestCombo)
				{
					biggestCombo = comboHitsTotal;
				}
				comboHitsTotal = 0;
			}
		}
	}

	IEnumerator AssignData()
	{
		// Runs synchronously up to the first yield, so the player object must already exist when
		// Start runs.
		vdmPlayer = GameManager.I.playerObject.GetComponent<VoxelDamageManager>();
		if(useFuel)
		{
			// Until the Upgrades screen saves it, the car has its starting fuel.
			playerFuel = (int)PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix() + "UpgradeValue_1_" + realPlayerIndex, PlayersList.Instance.player[realPlayerIndex].startingValue[1]);
			// The saved fuel is a float truncated to int, so 60.9 gives a slider range of 0 to 60.
			playerGasSlider.minValue = 0;
			playerGasSlider.maxValue = playerFuel;
			startingPlayerFuel = playerFuel;
			// Fuel drain starts only when useFuel is set.
			StartCoroutine(ConsumeFuel());
		}

		yield return new WaitForSeconds(2f);
		int maxDamage = vdmPlayer.totalHP;
		mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();

		// Reuses the OrbitCamera on the camera's parent or adds one. vcc comes from the same
		// object, and both ending coroutines depend on oc and vcc.
		if(mainCam.transform.parent.GetComponent<OrbitCamera>())
		{
			oc = mainCam.transform.parent.GetComponent<OrbitCamera>();
		}
		else
		{
			oc = mainCam.transform.parent.gameObject.AddComponent<OrbitCamera>();
		}
		vcc = oc.GetComponent<EVP.VehicleCameraController>();

		EVP.VehicleController vc = vdmPlayer.GetComponent<EVP.VehicleController>();
		defaultTireFric = vc.tireFriction;

		// The bar's full range is the player's total hit points.
		playerSlider.maxValue = vdmPlayer.totalHP;
		playerSlider.value = vdmPlayer.totalHP;
	}

	IEnumerator ConsumeFuel()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			// Drains one unit per second of play, so 60 units last 60 s. Paused or ended play does
			// not drain fuel.
			if(GameManager.I.inGame && !outOfFuel)
			{
				playerFuel -= 1;
				playerGasSlider.value = playerFuel;
				// outOfFuel is set before DestroyPlayerEnd, so the no-fuel ending is the one
				// chosen.
				if(playerFuel <= 0)
				{
					outOfFuel = true;
					DestroyPlayerEnd();
				}
			}
		}

	}

	void ManageStuff()
	{
		foreach(GameObject b in activeObjects)
		{
			Transform trans = b.transform;
			// An object counts as passed once its z plus a sixth of blockLenght is more than
			// trafficRepoDist behind the player. With blockLenght 60 and the default 10, an object
			// at z 100 moves once the player passes z 120.
			float distance = trans.position.z + blockLenght/6 - GameManager.I.playerObject.transform.position.z;
			if(distance < 0 && Mathf.Abs(distance) > trafficRepoDist)
			{
				// Instances of the prefab named Speed snap to a random lane's x. All other objects
				// get a random x between maxLeftX and maxRightX.
				if(b.name == "Speed(Clone)")
				{
					int index = Random.Range(0, activeTrafficLines.Length);
					float randVar = Random.Range(minObjectAhead, maxObjectAhead);
					// The jump is added to the object's own z, not the player's. An object left
					// far behind is therefore moved again on later ticks.
					Vector3 newPos = new Vector3(activeTrafficLines[index].transform.position.x, trans.position.y, trans.position.z + randVar);
					// If any collider lies within 10 units of the target, the object goes 10
					// further instead, and that spot is not checked again.
					Collider[] cols = Physics.OverlapSphere(newPos, 10f);
					if(cols.Length == 0)
					{
						trans.position = new Vector3(activeTrafficLines[index].transform.position.x, trans.position.y, trans.position.z + randVar);
					}
					else
					{
						trans.position = new Vector3(activeTrafficLines[index].transform.position.x, trans.position.y, trans.position.z + randVar + 10);
					}
				}
				else
				{
					float xPos = Random.Range(maxLeftX, maxRightX);
					float randVar = Random.Range(minObjectAhead, maxObjectAhead);
					Vector3 newPos = new Vector3(xPos, trans.position.y, trans.position.z + randVar);
					Collider[] cols = Physics.OverlapSphere(newPos, 10f);
					if(cols.Length == 0)
					{
						trans.position = new Vector3(xPos, trans.position.y, trans.position.z + randVar);
					}
					else
					{
						trans.position = new Vector3(xPos, trans.position.y, trans.position.z + randVar + 10);
					}

					// Turns a coin's renderer, collider and Coin component back on so it can be
					// collected again.
					if(trans.GetComponentInChildren<Coin>())
					{
						trans.GetComponentInChildren<MeshRenderer>().enabled = true;
						trans.GetComponentInChildren<Collider>().enabled = true;
						trans.GetComponentInChildren<Coin>().enabled = true;
					}
				}
			}
		}

		if(useRoadChars)
		{
			foreach(GameObject b in activeRoadChars)
			{
				Transform trans = b.transform;
				float distance = trans.position.z + blockLenght/6 - GameManager.I.playerObject.transform.position.z;
				// Roadside characters follow the same passed test and jump rule, using their own x
				// and z ranges.
				if(distance < 0 && Mathf.Abs(distance) > trafficRepoDist)
				{
					float xPos = Random.Range(maxCharLeftX, maxCharRightX);
					float randVar = Random.Range(minCharAhead, maxCharAhead);
					Vector3 newPos = new Vector3(xPos, trans.position.y, trans.position.z + randVar);
					Collider[] cols = Physics.OverlapSphere(newPos, 10f);
					if(cols.Length == 0)
					{
						trans.position = new Vector3(xPos, trans.position.y, trans.position.z + randVar);
					}
					else
					{
						trans.position = new Vector3(xPos, trans.position.y, trans.position.z + randVar + 10);
					}
				}
			}
		}
	}

	void ManageTraffic()
	{
		// Traffic stays put while the game is not running.
		if(!GameManager.I.inGame)
		{
			return;
		}
		foreach(GameObject b in activeCars)
		{
			Transform trans = b.transform;
			TrafficCarController tcc = b.GetComponent<TrafficCarController>();

			float distance = trans.position.z + blockLenght/6 - GameManager.I.playerObject.transform.position.z;
			if(distance < 0 && Mathf.Abs(distance) > trafficRepoDist)
			{
				int index = Random.Range(0, activeTrafficLines.Length);
				// Unlike road objects, cars are placed relative to the player: 25 to 50 units
				// ahead by default.
				float zPos = GameManager.I.playerObject.transform.position.z + Random.Range(minCarAhead, maxCarAhead);
				b.GetComponent<TrafficCarController>().lineIndex = index;
				Vector3 newPos = new Vector3(activeTrafficLines[index].position.x, b.transform.position.y, zPos);
				Collider[] cols = Physics.OverlapSphere(newPos, 10f);
				if(cols.Length == 0)
				{
					b.transform.position = newPos;
					b.transform.rotation = activeTrafficLines[tcc.lineIndex].transform.rotation;
				}
				else
				{
					// If the spot is occupied, the car moves 30 further. RepositionCar uses 10.
					Vector3 newPos2 = new Vector3(activeTrafficLines[index].position.x, b.transform.position.y, zPos + 30f);
					b.transform.position = newPos2;
					b.transform.rotation = activeTrafficLines[tcc.lineIndex].transform.rotation;
				}

				// Every recycled car here is rebuilt and marked not crashed. RepositionCar does
				// this only for crashed cars.
				RecycleCrashedTrafficCar(tcc.gameObject);
				tcc.transform.rotation = activeTrafficLines[tcc.lineIndex].transform.rotation;
				// Drops or raises the car to its lane's height after the rebuild.
				tcc.transform.position = new Vector3(tcc.transform.position.x, activeTrafficLines[tcc.lineIndex].transform.position.y, tcc.transform.position.z);
				tcc.crashed = false;
			}
		}
	}
	#region OBJECT POOLING

	void RecycleCrashedTrafficCar(GameObject g)
	{
		// Restores the voxel mesh and clears the damage count, so a wrecked car returns whole.
		VoxelDamageManager vdm = g.GetComponent<VoxelDamageManager>();
		vdm.voxelVolume.Rebuild();
		vdm.destroyedChunks = 0;
	}

	void PoolTrafficLines()
	{
		// Children are copied in hierarchy order. Their indexes are the lineIndex values stored on
		// traffic cars.
		activeTrafficLines = new Transform[trafficSpawnParent.transform.childCount];

		int i = 0;
		foreach(Transform t in trafficSpawnParent.transform)
		{
			activeTrafficLines[i] = t;
			i++;
		}
	}

	void PoolTrafficCars()
	{
		activeCars = new GameObject[difficultyValue];

		// Each car gets a random lane and a random active opponent prefab, then is pushed 25 to 50
		// units ahead of its lane's start.
		for(int i = 0; i < difficultyValue; i++)
		{
			int randIndex = Random.Range(0, activeTrafficLines.Length);
			int randCarIndex = Random.Range(0, PlayersList.Instance.activeOpponentIndexes.Length);

			activeCars[i] = Instantiate(PlayersList.Instance.opponent[PlayersList.Instance.activeOpponentIndexes[randCarIndex]].prefab, activeTrafficLines[randIndex].position, activeTrafficLines[randIndex].rotation) as GameObject;
			float zPos = activeCars[i].transform.position.z + Random.Range(minCarAhead, maxCarAhead);
			activeCars[i].transform.position = new Vector3(activeCars[i].transform.position.x, activeCars[i].transform.position.y, zPos);
			// Freezing rotation and Y keeps the car upright on its lane's plane.
			activeCars[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
			activeCars[i].GetComponent<TrafficCarController>().lineIndex = randIndex;
			pooledCarCount++;
		}
	}

	void PoolRoadGameObjects()
	{
		activeRoadParts = new GameObject[roadParts.Length];

		int i = 0;
		foreach(GameObject g in roadParts)
		{
			activeRoadParts[i] = Instantiate(g, initialPosition.position, initialPosition.rotation) as GameObject;
			activeRoadParts[i].transform.parent = roadParent;
			// Blocks are laid end to end: with blockLenght 50, they sit at +0, +50, +100 from
			// initialPosition.
			activeRoadParts[i].transform.position = new Vector3(activeRoadParts[i].transform.position.x, activeRoadParts[i].transform.position.y, activeRoadParts[i].transform.position.z + blockLenght * i);
			i++;
		}
	}

	void PoolRoadChars()
	{
		for(int i = 0; i < maxChars; i++)
		{
			int randomIndex = Random.Range(0, roadChars.Count);
			GameObject g = Instantiate(roadChars[randomIndex], initialPosition.position, initialPosition.rotation) as GameObject;
			activeRoadChars.Add(g);
			float xPos = Random.Range(maxCharLeftX, maxCharRightX);
			float zPos = Random.Range(minCharAhead, maxCharAhead);
			// Characters are placed at absolute x and z, not relative to initialPosition.
			g.transform.position = new Vector3(xPos, spawnCharPosY, zPos);
		}
	}

	void PoolRoadStuff()
	{
		activeObjects = new GameObject[roadObjects.Length];

		int i = 0;
		foreach(GameObject g in roadObjects)
		{
			activeObjects[i] = Instantiate(g, initialPosition.position, initialPosition.rotation) as GameObject;
			// Instantiate names a copy of a prefab called Speed "Speed(Clone)". Only these copies
			// get the lane placement and overlap check.
			if(activeObjects[i].name == "Speed(Clone)")
			{
				int index = Random.Range(0, activeTrafficLines.Length);
				float zPos = Random.Range(minObjectAhead, maxObjectAhead);
				Vector3 newPos = new Vector3(activeTrafficLines[index].transform.position.x, spawnPosY, zPos);
				Collider[] cols = Physics.OverlapSphere(newPos, 10f);
				if(cols.Length == 0)
				{
					activeObjects[i].transform.position = new Vector3(activeTrafficLines[index].transform.position.x, spawnPosY, zPos);
				}
				else
				{
					activeObjects[i].transform.position = new Vector3(activeTrafficLines[index].transform.position.x, spawnPosY, zPos + 10);
				}
			}
			else
			{
				float xPos = Random.Range(maxLeftX, maxRightX);
				float zPos = Random.Range(minObjectAhead, maxObjectAhead);
				// Other objects are placed without an overlap check.
				activeObjects[i].transform.position = new Vector3(xPos, spawnPosY, zPos);
			}
			i++;
		}
	}

	void RepositionRoadBlocks()
	{
		foreach(GameObject t in activeRoadParts)
		{
			Transform trans = t.transform;
			float distance = trans.position.z + blockLenght - GameManager.I.playerObject.transform.position.z;
			if(distance < 0 && Mathf.Abs(distance) > blockRepoDist)
			{
				// Leapfrogs the block past the rest. With 4 blocks of 50, a block at z 0 moves to
				// z 200 once the player is beyond z 60.
				t.transform.position = new Vector3(t.transform.position.x, t.transform.position.y, t.transform.position.z + activeRoadParts.Length * blockLenght);
			}
		}
	}
	#endregion

	public void UpdatePlayerHealthHighway(int amount)
	{
		vdmPlayer.destroyedChunks += amount;
		// Reaching or passing totalHP damage ends the run.
		if(vdmPlayer.destroyedChunks >= vdmPlayer.totalHP)
		{
			DestroyPlayerEnd();
		}
	}

	public void DestroyPlayerEnd()
	{
		// Only one ending runs, and only during play. outOfFuel decides which ending.
		if(GameManager.I.inGame && !outOfFuel && !playerEnding)
		{
			playerEnding = true;
			StartCoroutine(KinematicEnd());
		}
		else if (GameManager.I.inGame && outOfFuel && !playerEnding)
		{
			playerEnding = true;
			StartCoroutine(KinematicEndNoFuel());
		}
	}

	IEnumerator KinematicEndNoFuel()
	{
		vcc.enabled = false;
		oc.enabled = true;
		oc.target = vdmPlayer.transform;
		// At half speed, every scaled wait below lasts twice as long in real time, so the 4 s of
		// waits take 8 s.
		Time.timeScale = 0.5f;
		MenuHandlerGameplay.Instance.gameplayCanvas.SetActive(false);
		Transform com = vdmPlayer.GetComponent<EVP.VehicleController>().centerOfMass;
		// Disabling the controller stops driving input. alwaysGas is cleared as well, so Update
		// stops setting throttle.
		vdmPlayer.GetComponent<EVP.VehicleController>().enabled = false;

		alwaysGas = false;
		yield return new WaitForSeconds(1f);

		yield return new WaitForSeconds(3f);
		AdManager.I.DisplayBanner();
		GameManager.I.EndGame("Fail");
		// Time scale is restored only after EndGame is called.
		Time.timeScale = 1f;
	}

	IEnumerator KinematicEnd()
	{
		vcc.enabled = false;
		oc.enabled = true;
		oc.target = vdmPlayer.transform;
		Time.timeScale = 0.5f;
		MenuHandlerGameplay.Instance.gameplayCanvas.SetActive(false);
		Transform com = vdmPlayer.GetComponent<EVP.VehicleController>().centerOfMass;
		vdmPlayer.GetComponent<EVP.VehicleController>().enabled = false;

		float xOffset = Random.Range(-2f, 2f);
		// The blast point sits 2 below and 3 ahead of the centre of mass, shifted up to 2
		// sideways, and pushes the car with force 50000 within radius 50.
		Vector3 expPos = new Vector3(com.position.x + xOffset, com.position.y - 2, com.position.z + 3);
		Rigidbody rb = vdmPlayer.GetComponent<Rigidbody>();
		rb.AddExplosionForce(50000, expPos, 50, 2);
		SoundEffects(MenuHandlerGameplay.Instance.blastSFX);
		vdmPlayer.explosionParticle.SetActive(true);
		yield return new WaitForSeconds(1f);
		vdmPlayer.fireParticle.SetActive(true);

		yield return new WaitForSeconds(3f);
		AdManager.I.DisplayBanner();
		GameManager.I.EndGame("Fail");
		Time.timeScale = 1f;
	}

	public void CoinCollected(GameObject coin)
	{
		// With earningFactor 0.9 a coin adds 90, truncated to int.
		sessionScore += (int)(100f * earningFactor);
		RepositionCoin(coin);
	}

	/// <summary>
	/// Uses the same jump and overlap rule as ManageStuff, then re-enables the coin's collider and
	/// renderer.
	/// </summary>
	void RepositionCoin(GameObject g)
	{
		Transform trans = g.transform;
		float xPos = Random.Range(maxLeftX, maxRightX);
		float randVar = Random.Range(minObjectAhead, maxObjectAhead);
		Vector3 newPos = new Vector3(xPos, trans.position.y, trans.position.z + randVar);
		Collider[] cols = Physics.OverlapSphere(newPos, 10f);
		if(cols.Length == 0)
		{
			trans.position = new Vector3(xPos, trans.position.y, trans.position.z + randVar);
		}
		else
		{
			trans.position = new Vector3(xPos, trans.position.y, trans.position.z + randVar + 10);
		}
		g.GetComponentInChildren<SphereCollider>().enabled = true;
		g.GetComponentInChildren<MeshRenderer>().enabled = true;
		
	}

	/// <summary>
	/// Public counterpart of the ManageTraffic recycling, for a single car. It moves the car ahead
	/// of the player at once.
	/// </summary>
	public void RepositionCar(GameObject g)
	{
		Transform trans = g.transform;
		TrafficCarController tcc = g.GetComponent<TrafficCarController>();

		int index = Random.Range(0, activeTrafficLines.Length);
		float zPos = GameManager.I.playerObject.transform.position.z + Random.Range(minCarAhead, maxCarAhead);
		g.GetComponent<TrafficCarController>().lineIndex = index;
		Vector3 newPos = new Vector3(activeTrafficLines[index].position.x, g.transform.position.y, zPos);
		Collider[] cols = Physics.OverlapSphere(newPos, 10f);
		if(cols.Length == 0)
		{
			g.transform.position = newPos;
			g.transform.rotation = activeTrafficLines[tcc.lineIndex].transform.rotation;
		}
		else
		{
			Vector3 newPos2 = new Vector3(activeTrafficLines[index].position.x, g.transform.position.y, zPos + 10f);
			g.transform.position = newPos2;
			g.transform.rotation = activeTrafficLines[tcc.lineIndex].transform.rotation;
		}

		if(tcc.crashed)
		{
			RecycleCrashedTrafficCar(tcc.gameObject);
			tcc.transform.rotation = activeTrafficLines[tcc.lineIndex].transform.rotation;
			tcc.transform.position = new Vector3(tcc.transform.position.x, activeTrafficLines[tcc.lineIndex].transform.position.y, tcc.transform.position.z);
			tcc.crashed = false;
		}
	}

	void SoundEffects(AudioClip sfxClip)
	{
		// A temporary 2D audio object is created per sound and destroyed after the clip's length.
		GameObject soundPlayerGO = new GameObject(sfxClip.name);
		soundPlayerGO.AddComponent<AudioSource>();
		soundPlayerGO.transform.parent = gameObject.transform.parent;
		soundPlayerGO.transform.localPosition = Vector3.zero;
		soundPlayerGO.GetComponent<AudioSource>().spatialBlend = 0;
		soundPlayerGO.GetComponent<AudioSource>().volume = 0.8f;
		soundPlayerGO.GetComponent<AudioSource>().clip = sfxClip;
		soundPlayerGO.GetComponent<AudioSource>().Play();

		Destroy(soundPlayerGO, sfxClip.length);
	}

	public void ToggleSlipperyAlert()
	{
		// Flips visibility. If a parent is inactive, the label counts as hidden and is set active.
		if(slipperyAlertLabel.gameObject.activeInHierarchy)
		{
			slipperyAlertLabel.SetActive(false);
		}
		else
		{
			slipperyAlertLabel.SetActive(true);
		}
	}

	public void ShowRed(string text)
	{
		StartCoroutine(ShowRedLabel(text));
	}

	/// <summary>
	/// Each message gets a random colour and hides 1 s after it starts. An earlier call's timer can
	/// therefore hide a newer message early.
	/// </summary>
	IEnumerator ShowRedLabel(string text)
	{
		redText.text = text;
		redText.color = Random.ColorHSV();
		redTextLabel.SetActive(true);
		yield return new WaitForSeconds(1f);
		redTextLabel.SetActive(false);
	}

	public void RegisterNearMiss(bool doubleScore)
	{
		// With nearMissValue 100 and earningFactor 0.9, a near miss is worth 90, or 180 when
		// doubled.
		int value = (int)(nearMissValue * earningFactor);
		if(doubleScore)
		{
			value *=2;
		}
		nearMissScore += value;
		HighwayManager.I.ShowRed("Near miss! $" + value + "+");
	}

	IEnumerator SetupCheckPoint()
	{
		yield return new WaitForSeconds(1f);
		float stepValue = currentSpeedStep * speedStep;
		// The checkpoint sits at x 0, 1000 × startingAvgSpeed/60 ahead of the player plus step ×
		// speedStep. With the defaults and step 1 that is 1400 + 2 = 1402.
		checkPointPos = new Vector3(0, spawnPosY, ((startingAvgSpeed/60) * 1000) + GameManager.I.playerObject.transform.position.z + stepValue);
		if(spawnedCheckpoint != null)
		{
			spawnedCheckpoint.transform.position = checkPointPos;
		}
		else
		{
			spawnedCheckpoint = Instantiate(checkPointPrefab, checkPointPos, Quaternion.identity) as GameObject;
		}
	}

	public void RepositionCheckpoint()
	{
		// Each checkpoint reached adds timePerCheckPoint to the clock, then places the next one
		// after a 1 s wait.
		TimeManager.I.timeToComplete += timePerCheckPoint;
		currentSpeedStep += 1;
		StartCoroutine(SetupCheckPoint());
	}

	public void AddCharHit()
	{
		if(GameManager.I.inGame)
		{
			if(!comboStarted)
			{
				comboTimer = comboChainTime;
				comboStarted = true;
				comboHitsTotal += 1;
				ShowRed("Zombie hit!!!");
			}
			else
			{
				// A hit after the timer ran out but before Update cleared the combo adds to the
				// total but not to the combo.
				if(comboTimer > 0)
				{
					comboTimer = comboChainTime;
					comboHitsTotal += 1;
					ShowRed("Zombie combo!! X" + comboHitsTotal);
				}

			}
			// Every hit during play is counted, whether or not it extends a combo.
			charsHit += 1;
			scoreLabel.text = "Zombies hit: " + charsHit;
		}
	}

	public void RepairPowerUp(GameObject g)
	{
		PowerUpVoxel puv = g.GetComponent<PowerUpVoxel>();
		// Repair removes damage by the power-up's coinValue, floored at zero.
		vdmPlayer.destroyedChunks -= puv.coinValue;
		if(vdmPlayer.destroyedChunks <= 0)
		{
			vdmPlayer.destroyedChunks = 0;
		}
	}

	public void FuelPowerUp(GameObject g)
	{
		// Fuel is capped at the starting amount. The slider shows the new value on the next drain
		// tick.
		playerFuel += g.GetComponentInChildren<PowerUpVoxel>().coinValue;
		if(playerFuel > startingPlayerFuel)
		{
			playerFuel = startingPlayerFuel;
		}
	}
}
