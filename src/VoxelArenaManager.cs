/*
 * Runs an arena of pooled AI opponents around the player. Start reads per-mode settings from
 * PlayerPrefs, lists the spawn points and builds a fixed pool of inactive opponents. It then
 * schedules ActivateOpponents, which moves a random idle car onto a free spawn point while fewer
 * than maxOpponents are out. RecycleOpponent resets a dead car, returns it to the pool and lowers
 * the live count. The remaining methods drive the HP slider, the score and kill labels, the short
 * green and red messages, and the boost and repair pickups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class VoxelArenaManager : MonoBehaviour {

	public VoxelDamageManager vdmPlayer;
    public Slider playerSlider;

	[Header("Leaderboards")]
    public string leaderboardID;

    [Header("Transforms")]
	public Transform spawnPositionsParent;
	public Transform inactivePosition;
	
	public Transform[] spawnPositions;
	public Transform[] allAiTransforms;
	public Transform[] activeAiTransforms;
	public Transform[] inactiveAiTransforms;

	[Header("UI Variables")]
	public Text oppCounterLabel;
    public Text dmgCounterLabel;
    public GameObject redTextLabel;
    public GameObject greenTextLabel;
    private Text redText;
    private Text greenText;
    public Text scoreLabel;
	public MiniMap minimap;

	[Header("Wave Config")]
	public int totalWaves = 3;
	public int currentWave = 1;
	public int maxOpponents = 3;
	public int maxPoolSize = 15;
	public float spawnDelay = 10;
	public enum Type{ Car, Heli, Airplane, Tank, Bike, Weapon, Character, Hover, Highway};
	public Type enemyType;
		
	[Header("Opponent Debug")]
	public int deadOpponentCount;
	public int currentOpponentCount;
	public int totalDamage;
	string isItSpecial;
	public bool isItWar;
	public List<Transform> allSpanPositions = new List<Transform>();
	
	int gameMode;

	void Start () {
        PlayersList.Instance.CreateActiveOpponentListByMode((int)enemyType);

        // This value is compared with "Yes" to shrink opponent explosions in PoolAllCars and to
        // halve score gains in UpdateScore.
        isItSpecial = PlayerPrefs.GetString(PlayersList.Instance.getPrefsPrefix() + "isSpecial");

        // spawnPositions keeps every point in child order for index lookups, while
        // allSpanPositions holds only the points that are currently free.
        spawnPositions = new Transform[spawnPositionsParent.childCount];
		int counter = 0;
		foreach(Transform t in spawnPositionsParent)
		{
			spawnPositions[counter] = t;
			allSpanPositions.Add(t);
			counter++;
		}

		// The player's damage manager is fetched half a second later; Update and the boost and
		// repair methods depend on it.
		StartCoroutine(PreparePlayerValues());

        // A stored delay replaces the default only when it is positive, and it must be read before
        // PoolAllCars, which schedules activations at spawnDelay.
        int tempSpawnDelayCar = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_spawnDelayCar");
		if (tempSpawnDelayCar > 0){
			spawnDelay = tempSpawnDelayCar;
		}

		PoolAllCars();

		currentWave = 1;
		currentOpponentCount = 0;
		deadOpponentCount = 0;
		totalDamage = 0;

		UpdateScore(totalDamage);
		UpdateOppCounter(deadOpponentCount);

		redText = redTextLabel.GetComponentInChildren<Text>();
        greenText = greenTextLabel.GetComponentInChildren<Text>();

        // The stored cap applies only when there is no TankArenaManager; it limits how many cars
        // are out at once, not the pool size.
        if (TankArenaManager.Instance == null)
        {
            int tempMaxOppCar = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_maxOpponentsCar");
            if (tempMaxOppCar > 0)
            {
                maxOpponents = tempMaxOppCar;
            }
        }

		gameMode = 0;
    }

	void PoolAllCars()
	{
		allAiTransforms = new Transform[maxPoolSize];
		inactiveAiTransforms = new Transform[maxPoolSize];

		int playerCarIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "CarIndex");
		// Opponents are drawn from the active list up to four places past the player's car index,
		// capped at the last entry. For example, car index 2 with 10 entries gives picks 0 to 6,
		// and car index 8 gives 0 to 9; the + 1 below is there because the upper bound is
		// excluded.
		int maxRandomRange = playerCarIndex + 4;
		if(maxRandomRange >= PlayersList.Instance.activeOpponentIndexes.Length - 1){
			maxRandomRange = PlayersList.Instance.activeOpponentIndexes.Length - 1;
		}


		for(int i = 0; i < maxPoolSize; i++)
		{
			int spawnedCarIndex = UnityEngine.Random.Range(0, maxRandomRange + 1);

			GameObject opponentCar = (GameObject)Instantiate(PlayersList.Instance.opponent[PlayersList.Instance.activeOpponentIndexes[spawnedCarIndex]].prefab, inactivePosition.position, inactivePosition.rotation);
			allAiTransforms[i] = opponentCar.transform;
			opponentCar.GetComponent<VoxelDamageManager>().poolCarIndex = i;
			opponentCar.GetComponent<VoxelDamageManager>().isActive = false;

			if(opponentCar.GetComponent<Rigidbody>() != null)
			{
				opponentCar.GetComponent<Rigidbody>().isKinematic = true;
            }

			//Make bomb location small
			if (isItSpecial == "Yes")
			{
				// In special mode each opponent's exploder uses a 0.6 radius and targets only its
				// own voxels.
				var exploder = opponentCar.transform.FindChild("Exploder").GetComponent<PicaVoxel.Exploder>();
                exploder.ExplosionRadius = .6f;
                exploder.ExplodeTarget = PicaVoxel.Exploder.ExplodeTargets.SelfOnly;

            }

			inactiveAiTransforms[i] = opponentCar.transform;
			opponentCar.SetActive(false);
		}

		InvokeRepeating("ActivateOpponents", 5, spawnDelay);
	}

	IEnumerator InstantiateDelayed(int maxOpponentIndex)
	{
		
		for(int i = 0; i < maxPoolSize; i++)
		{
			yield return new WaitForSeconds(.1f);
			int spawnedCarIndex = UnityEngine.Random.Range(0,maxOpponentIndex);

			GameObject opponentCar = (GameObject)Instantiate(PlayersList.Instance.opponent[spawnedCarIndex].prefab, inactivePosition.position, inactivePosition.rotation);
			allAiTransforms[i] = opponentCar.transform;
			opponentCar.GetComponent<VoxelDamageManager>().poolCarIndex = i;
			opponentCar.GetComponent<VoxelDamageManager>().isActive = false;
			opponentCar.SetActive(false);
			inactiveAiTransforms[i] = opponentCar.transform;
		}

		yield return new WaitForSeconds(.1f);
    }

	void ActivateOpponents()
	{
		// Nothing spawns at the live cap or outside active play; the repeating invoke simply tries
		// again on the next tick.
		if(currentOpponentCount >= maxOpponents || !GameManager.I.inGame){
			return;
		}

		// The pick uses the inactive array from the last rebuild, so a car recycled since then
		// becomes eligible only after a later activation rebuilds the arrays.
		int randomCarIndex = UnityEngine.Random.Range(0,inactiveAiTransforms.Length);
		GameObject opponentCar = inactiveAiTransforms[randomCarIndex].gameObject;
		opponentCar.GetComponent<VoxelDamageManager>().isActive = true;
		currentOpponentCount++;

		// Both arrays are rebuilt from each pooled car's isActive flag: the first pass counts to
		// size them and the second fills them in pool order.
		int activeCount = 0;
		int inactiveCount = 0;
		foreach(Transform t in allAiTransforms){
			if(t.gameObject.GetComponent<VoxelDamageManager>().isActive){
				activeCount++;
			}
			if(!t.gameObject.GetComponent<VoxelDamageManager>().isActive){
				inactiveCount++;
			}
		}

		activeAiTransforms = new Transform[activeCount];
		inactiveAiTransforms = new Transform[inactiveCount];

		int count = 0;
		int count2 = 0;
		foreach(Transform t in allAiTransforms){
			if(t.GetComponent<VoxelDamageManager>().isActive){
				activeAiTransforms[count] = t;
				count++;
			}
			if(!t.GetComponent<VoxelDamageManager>().isActive){
				inactiveAiTransforms[count2] = t;
				count2++;
			}
		}

		ActivateNewOpponent(opponentCar);
		
    }

	void ActivateNewOpponent(GameObject g)
	{
		g.SetActive(true);
		MonoBehaviour[] m = g.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour mono in m){
			mono.enabled = true;
		}
		
		int randomSpawn = UnityEngine.Random.Range(0, allSpanPositions.Count);
		g.transform.position = allSpanPositions[randomSpawn].position;
		g.transform.position = allSpanPositions[randomSpawn].position;

		// The point's index in the child-ordered spawnPositions is kept so RestoreSpawnAtIndex can
		// find the same child again, and removing it from allSpanPositions stops another car from
		// spawning there in the meantime.
		int spawnIndex = Array.IndexOf(spawnPositions, allSpanPositions[randomSpawn]);
		allSpanPositions.RemoveAt(randomSpawn);
		StartCoroutine(RestoreSpawnAtIndex(spawnIndex));

		g.GetComponent<Rigidbody>().isKinematic = false;
		
		minimap.RegisterNewMiniMapBlip(g);
		StartCoroutine(ShowGreenLabel("Opponent ready!"));
		
	}

	/// <summary>
	/// After three spawn delays, for example 30 seconds at the default of 10, the child at the
	/// stored index is added back to the free list.
	/// </summary>
	IEnumerator RestoreSpawnAtIndex(int index)
	{
		yield return new WaitForSeconds(spawnDelay * 3);
		int ctr = 0;
		foreach(Transform t in spawnPositionsParent)
		{
			if(ctr == index)
			{
				allSpanPositions.Add(t);
			}
			ctr++;
		} 
    }

	/// <summary>
	/// Reads the player half a second in and starts the HP slider full at the player's total HP.
	/// </summary>
	IEnumerator PreparePlayerValues(){
		yield return new WaitForSeconds(.5f);
		vdmPlayer = GameManager.I.playerObject.GetComponent<VoxelDamageManager>();
		playerSlider.maxValue = vdmPlayer.totalHP;
		playerSlider.value = vdmPlayer.totalHP;	


	}

	void Update()
	{
		//player HP
		if(GameManager.I.inGame && Time.timeSinceLevelLoad > 1)
		{
			// The one-second guard keeps this from reading vdmPlayer before it is assigned; 100
			// total HP with 30 destroyed chunks shows 70.
			playerSlider.value = vdmPlayer.totalHP - vdmPlayer.destroyedChunks;
		}
		

		

	}

	public void RecycleOpponent(int opponentIndex)
	{

		GameObject oppToRecycle = null;

		foreach(Transform t in allAiTransforms)
		{
			if(t.gameObject.GetComponent<VoxelDamageManager>().poolCarIndex == opponentIndex && !t.gameObject.GetComponent<VoxelDamageManager>().isPlayer)
			{
				oppToRecycle = t.gameObject;
			}
		}

		if(oppToRecycle == null){
			return;
		}

		VoxelDamageManager opponentVdmCar = oppToRecycle.GetComponent<VoxelDamageManager>();

		if(oppToRecycle.GetComponent<Rigidbody>() != null)
		{
			oppToRecycle.GetComponent<Rigidbody>().isKinematic = true;
        }
        

		// Rebuilding the voxels and clearing destroyed chunks sends the car back at full health,
		// and its damage effects are switched off.
		opponentVdmCar.voxelVolume.Rebuild();
        opponentVdmCar.destroyedChunks = 0;
		opponentVdmCar.explosionParticle.SetActive(false);
		opponentVdmCar.fireParticle.SetActive(false);
		opponentVdmCar.smokeParticle.SetActive(false);
		opponentVdmCar.hpCanvas.SetActive(true);
		// The health drop uses the car's position at death, so this call must come before the car
		// is moved to the inactive position.
		gameObject.GetComponent<PowerUpManagerVoxel>().DropHealth(oppToRecycle.transform);
		oppToRecycle.transform.position = inactivePosition.position;
		oppToRecycle.transform.rotation = inactivePosition.rotation;
		opponentVdmCar.isDead = false;
		opponentVdmCar.isActive = false;

		if(TankArenaManager.Instance != null)
		{
			VoxelFractal vf = opponentVdmCar.voxelVolume.gameObject.GetComponent<VoxelFractal>();

			if(vf != null)
			{
				vf.ResetColliders();
			}
		}

		if(oppToRecycle.GetComponent<SAICSmartAICar>() != null)
		{
			oppToRecycle.GetComponent<SAICSmartAICar>().navigator.Resume();
			oppToRecycle.GetComponent<SAICSmartAICar>().enabled = true;
        }

		if(oppToRecycle.GetComponent<HoverController>() != null)
		{
			oppToRecycle.GetComponent<HoverController>().navAgent.Resume();
			oppToRecycle.GetComponent<HoverController>().enabled = true;
		}

		currentOpponentCount--;
	}

	public void ShowGreen(string text)
    {
        StartCoroutine(ShowGreenLabel(text));
    }

	public void ShowRed(string text)
    {
        StartCoroutine(ShowRedLabel(text));
    }

    public void ShowRedLoop(string text)
    {
        StartCoroutine(ShowRedLabelLoop(text));
    }

    IEnumerator ShowRedLabelLoop(string text)
    {
        redText.text = text;
        redTextLabel.SetActive(true);
        yield return new WaitForSeconds(.1f);
    }

    IEnumerator ShowRedLabel(string text)
    {
        redText.text = text;
        redTextLabel.SetActive(true);
        yield return new WaitForSeconds(1);
        redTextLabel.SetActive(false);
    }

    IEnumerator ShowGreenLabel(string text)
    {
        greenText.text = text;
        greenTextLabel.SetActive(true);
        yield return new WaitForSeconds(1);
        greenTextLabel.SetActive(false);
    }

    /// <summary>
    /// Damage is scaled down and rounded up: divided by 6 in special mode, otherwise by 3, then by
    /// 1.5 in war mode. So 10 becomes 4 normally and 3 in war, and in special mode it becomes 2
    /// either way.
    /// </summary>
    public void UpdateScore(int amount){
		
		if (isItSpecial == "Yes")
		{
			amount = Mathf.CeilToInt(amount / 6f);
        }else{
			amount = Mathf.CeilToInt(amount / 3f);
        }

		if (isItWar)
		{
			amount = Mathf.CeilToInt(amount / 1.5f);
        }
		totalDamage = totalDamage + amount;
		scoreLabel.text = "Total Damage: $" + totalDamage;
    }

	public void UpdateOppCounter(int amount){
		deadOpponentCount = deadOpponentCount + amount;
		oppCounterLabel.text = "Opponents crushed: " + deadOpponentCount;
    }

	public void UpdatePlayerBoost()
	{
		StartCoroutine(ActivateBoostParticles());
		PlayerHandler ph = vdmPlayer.GetComponent<PlayerHandler>();
		ph.currentBoost = ph.currentBoost + 50;
		StartCoroutine(ShowGreenLabel("Boost added!!!"));
    }

	public void UpdatePlayerHealth()
    {
        StartCoroutine(ActivateBoostParticles());
		// Repair removes a third of total HP from the destroyed count and clamps at zero, and
		// smoke turns off only at full repair. With 90 total HP, 40 destroyed drops to 10 and 20
		// destroyed drops to 0.
		vdmPlayer.destroyedChunks = vdmPlayer.destroyedChunks - vdmPlayer.totalHP / 3;
		if(vdmPlayer.destroyedChunks <= 0){
			vdmPlayer.destroyedChunks = 0;
			vdmPlayer.smokeParticle.SetActive(false);
		}
		vdmPlayer.voxelVolume.Rebuild();
		StartCoroutine(ShowGreenLabel("33% HP repaired!!!"));
    }

	IEnumerator ActivateBoostParticles(){
		PlayerHandler ph = vdmPlayer.GetComponent<PlayerHandler>();
		ph.boostParticles.SetActive(true);
		yield return new WaitForSeconds(1);
        ph.boostParticles.SetActive(false);
    }

	public void UpdatePlayerHealthByAiHit(int amount){
		// The null check covers hits that land before PreparePlayerValues has assigned the player.
		if(vdmPlayer != null){
			vdmPlayer.destroyedChunks += amount;
		}
    }
}
