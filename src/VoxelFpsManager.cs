/*
 * Runs one wave-based first-person round. Start builds the opponent list for enemyType, gathers
 * spawn points from child transforms and finds the level object whose name matches
 * SimulatorManager's current level, taking its start, end and LevelOpponents wave settings.
 * StartFpsGame spawns the player and begins wave 0. Each kill reported through AddDeadZombie
 * counts the wave down, and when it reaches zero NextWave starts the next wave after waveDelay or
 * ends the round. Counters such as currentWaveIndex and deadThisWave are shared by the spawning
 * coroutine, the kill handler and the HUD labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VoxelFpsManager : MonoBehaviour {
	
	/// <summary>
	/// The member order matters, because enemyType is cast to int and passed to
	/// CreateActiveOpponentListByMode.
	/// </summary>
	public enum Type { Car, Heli, Airplane, Tank, Bike, Weapon, Character };
	
	private static VoxelFpsManager _Instance;
	
	/// <summary>
	/// Found lazily on first access and cached; it stays null if no VoxelFpsManager exists in the
	/// scene.
	/// </summary>
	public static VoxelFpsManager Instance {
		get{
			if(_Instance == null){
				_Instance = FindObjectOfType<VoxelFpsManager>();
			}
			return _Instance;
		}
	}
	
	[Header("Player Config")]
	public GameObject fpsPlayerObject;
	public Transform startingPos;
	public int playerHealth = 100;
	
	private VoxelFpsPlayer vfp;
	
	/// <summary>
	/// Every spawned enemy is appended and none are removed here; EndGameWin orbits the last entry.
	/// </summary>
	public List<Transform> activeAiTransforms = new List<Transform>();
	
	public int totalUpgrades;
	
	[Header("AI Config")]
	public Type enemyType;
	public Transform spawnPositionsParent;
	public Transform[] spawnPositions;
	
	[Header("Game Settings")]
	public int totalWaves;
	public int currentWaveIndex;
	public string levelMessage;
	public float waveDelay = 3f;
	
	[Header("UI References")]
	public GameObject menuCamera;
	public MiniMap miniMap;
	
	[Header("Debug")]
	public Transform activeEndPoint;
	public int deadOpponentCount;
	public int deadThisWave;
	public int currentOpponentCount;
	public int totalDamage;
	public int totalOpponentForLevel;
	public int currentPlayerIndex;
	public float[] upgradeValues;
	
	private LevelOpponents lo;
	
	void Start(){

		PlayersList.Instance.CreateActiveOpponentListByMode((int)enemyType);
		
		GameManager.I.inGame = false;
		
		// Spawn points are the direct children of spawnPositionsParent, in hierarchy order.
		spawnPositions = new Transform[spawnPositionsParent.childCount];
		int scount = 0;
		foreach(Transform spawnPos in spawnPositionsParent){
			spawnPositions[scount] = spawnPos;
			scount++;
		}
		
		currentWaveIndex = 0;
		currentOpponentCount = 0;
		deadOpponentCount = 0;
		totalDamage = 0;
		
		//Level Setup
		foreach(GameObject level in SimpleLevelManager.I.levels){
			if(level.name.ToString() == SimulatorManager.I.currentLevelName.ToString()){
				Debug.Log(level.name);
				startingPos = level.gameObject.transform.FindChild("Start/StartingPosition").transform;
				activeEndPoint = level.gameObject.transform.FindChild("End/EndTarget").transform;
				lo = level.GetComponent<LevelOpponents>();
				levelMessage = lo.levelMessage;
			}
		}
		
		totalWaves = lo.waveSettings.Length;
		// Sums all waves' opponents. For example, waves of 5, 8 and 10 add 23.
		for(int i=0;i<totalWaves;i++){
			totalOpponentForLevel+=lo.waveSettings[i].maxOpponents;
		}
	}
	
	void SpawnPlayer(){
		totalUpgrades = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"TotalUpgrades");
		currentPlayerIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"RealPlayerIndex");
		
		/* Player Data */
		GameObject playerObj = (GameObject)Instantiate(fpsPlayerObject, startingPos.position, startingPos.rotation);
		
		vfp = playerObj.GetComponent<VoxelFpsPlayer>();
		vfp.mainCamera.SetActive(true);
		vfp.uiCamera.SetActive(true);
		vfp.hpSlider.maxValue = playerHealth;
		vfp.hpSlider.minValue = 0;
		vfp.hpSlider.value = playerHealth;
		GameManager.I.mainPlayerCam = vfp.mainCamera.GetComponent<Camera>();
		GameManager.I.uiPlayerCam = vfp.uiCamera.GetComponent<Camera>();
		
		// The weapon model comes from the RealPlayerIndex preference and is mounted at
		// weaponTransform with zero local offset and rotation.
		GameObject player = (GameObject)Instantiate(PlayersList.Instance.player[currentPlayerIndex].prefab, Vector3.zero, Quaternion.identity);
		player.transform.SetParent(vfp.weaponTransform);
		player.transform.localPosition = Vector3.zero;
		player.transform.localRotation = Quaternion.identity;
		
		int upgradeCounter = 0;
		upgradeValues = new float[totalUpgrades];
		// Keys take the form UpgradeValue_{upgrade}_{player}. With 3 upgrades and player 2,
		// UpgradeValue_0_2 to UpgradeValue_2_2 are read, and any missing key gives 0.
		for(;upgradeCounter<totalUpgrades;upgradeCounter++)
		{
			upgradeValues[upgradeCounter] = PlayerPrefs.GetFloat(PlayersList.Instance.getPrefsPrefix()+"UpgradeValue_"+upgradeCounter+"_"+currentPlayerIndex);
		}
			
		int graphicsLevel = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix()+"GraphicsLevel");
		// Graphics level 0 uses GameManager's short far-clip distance; any other value uses the
		// long one.
		if(graphicsLevel == 0)
			GameManager.I.mainPlayerCam.farClipPlane = GameManager.I.lowDistance;
		else
			GameManager.I.mainPlayerCam.farClipPlane = GameManager.I.highDistance;
		
		GameManager.I.playerObject = playerObj;
		
		miniMap = vfp.miniMap.GetComponent<MiniMap>();

		playerObj.SetActive(true);
		
		vfp.waveInfoLabel.text = "Wave: "+(currentWaveIndex+1);
		vfp.targetsInfoLabel.text = "Targets: "+lo.waveSettings[currentWaveIndex].maxOpponents+"/"+lo.waveSettings[currentWaveIndex].maxOpponents;
		
	}
	
	/// <summary>
	/// Captures the wave index once and spawns that wave's maxOpponents, each a random active
	/// opponent at a random spawn point. Each aiIndex is a running count across all waves. Requires
	/// miniMap, which SpawnPlayer sets.
	/// </summary>
	IEnumerator SpawnZombie(){
		int waveIndex = currentWaveIndex;
		for(int i=0;i<lo.waveSettings[waveIndex].maxOpponents;i++){
			int randomZombieIndex = Random.Range(0, PlayersList.Instance.activeOpponentIndexes.Length);
			int randomSpawnPos = Random.Range(0,spawnPositions.Length);
			GameObject zombie = Instantiate(PlayersList.Instance.opponent[PlayersList.Instance.activeOpponentIndexes[randomZombieIndex]].prefab, spawnPositions[randomSpawnPos].position, spawnPositions[randomSpawnPos].rotation);
			zombie.GetComponent<VoxelEnemy>().aiIndex = currentOpponentCount;
			activeAiTransforms.Add(zombie.transform);
			miniMap.RegisterNewMiniMapBlip(zombie);
			currentOpponentCount++;
			yield return new WaitForSeconds(lo.waveSettings[currentWaveIndex].maxSpawnDelay);
		}
	}
	
	public void StartFpsGame(){
		
		// SpawnPlayer must run first, because spawning uses miniMap and the kill handler uses vfp.
		SpawnPlayer();
		
		menuCamera.SetActive(false);
		GameManager.I.inGame = true;
		SpawnEnemy();
	}
	
	void SpawnEnemy(){
		
		StartCoroutine(SpawnZombie());
		
	}
	
	/// <summary>
	/// With a wave of 5, the fifth kill makes remainingOpponents 0 and calls NextWave, which resets
	/// deadThisWave.
	/// </summary>
	public void AddDeadZombie(){
		deadOpponentCount++;
		deadThisWave++;
		int remainingOpponents = lo.waveSettings[currentWaveIndex].maxOpponents - deadThisWave;
		vfp.targetsInfoLabel.text = "Targets: "+remainingOpponents+"/"+lo.waveSettings[currentWaveIndex].maxOpponents;

		if(remainingOpponents == 0){
			/* Last Zombie killed, move to next wave */
			NextWave();
		}
	}
	
	void NextWave(){
		// The last wave has index Length minus 1.
		if(currentWaveIndex == lo.waveSettings.Length-1){
			/* Last wave completed */
			EndGameWin();
		}
		else
		{
			currentWaveIndex++;
			deadThisWave = 0;
			// The next wave spawns after waveDelay, but the labels switch to it immediately.
			StartCoroutine(InitWaveDelayed());
			vfp.waveInfoLabel.text = "Wave: "+(currentWaveIndex+1);
			vfp.targetsInfoLabel.text = "Targets: "+lo.waveSettings[currentWaveIndex].maxOpponents+"/"+lo.waveSettings[currentWaveIndex].maxOpponents;
		}
		
	}
	
	/// <summary>
	/// Switches back to the menu camera and, if any enemy was spawned, adds an OrbitCamera aimed at
	/// the most recently spawned one.
	/// </summary>
	void EndGameWin(){
		/* Camera pivot */
		menuCamera.SetActive(true);
		vfp.mainCamera.SetActive(false);
		vfp.uiCamera.SetActive(false);
		
		if(activeAiTransforms.Count > 0){
			menuCamera.AddComponent<OrbitCamera>();
			int targetCount = activeAiTransforms.Count-1;
			menuCamera.GetComponent<OrbitCamera>().target = activeAiTransforms[targetCount];
		}
		
		StartCoroutine(EndGameDelayed());
	}
	
	/// <summary>
	/// After waveDelay, ends the game through GameManager with the result string "Fail".
	/// </summary>
	IEnumerator EndGameDelayed(){
		yield return new WaitForSeconds(waveDelay);
		GameManager.I.EndGame("Fail");
	}
	
	IEnumerator InitWaveDelayed(){
		yield return new WaitForSeconds(waveDelay);
		SpawnEnemy();
	}
	
	/// <summary>
	/// playerHealth has no lower bound here, while the slider clamps its shown value to its minimum
	/// of 0.
	/// </summary>
	public void DamagePlayer(int amount){
		playerHealth -= amount;
		vfp.hpSlider.value = playerHealth;
	}



}
