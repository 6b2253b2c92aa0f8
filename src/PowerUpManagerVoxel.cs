/*
 * Spawns pickups into free slots on a timer and counts live pickups per kind so each kind stays
 * under its cap. Start schedules a repeating generator for each enabled kind. Each run treats the
 * children of a parent transform that have no children of their own as free slots, picks a random
 * slot and prefab, and parents the new pickup under that slot so the slot reads as occupied. When
 * PowerUpVoxel sends BoostPowerUp, BombPowerUp or RepairPowerUp to SimulatorManager.I's object,
 * the counts drop and the boost or repair is passed on to the arena manager.
 */
using UnityEngine;

public class PowerUpManagerVoxel : MonoBehaviour {

	public int spawnDelay;
	public GameObject powerUpLabel;

	VoxelArenaManager vam;

	[Header("PowerUp Variables")]
	public bool usePowerups = true;
	public int maxPowerups = 2;
	public int currentPowerups;
	public Transform powerPositions;
    public System.Collections.Generic.List<Transform> powerPosition = new System.Collections.Generic.List<Transform>();
    public GameObject[] powerUps;
	public bool randomPowerUp = true;


	[Header("Health Variables")]
	public bool useHealth = true;
	public int maxHealth = 1;
	public int currentHealth;
	public Transform healthPositions;
	public Transform[] healthPosition;
	public GameObject[] healths;

	[Header("Bomb Variables")]
	public bool useBombs = true;
	public int maxBombs = 3;
	public int currentBombs;
	public Transform bombSpawnPositions;
	public Transform[] bombSpawnPosition;
	public GameObject[] bombs;

	[Header("Coin Variables")]
	public bool useCoins;
	public int maxCoins = 3;
	public int currentCoins;
	public Transform coinSpawnPositions;
	public Transform[] coinSpawnPosition;
	public GameObject[] coins;

	void Start(){

		// Each generator first runs one second after start and then every spawnDelay seconds; the
		// arena manager lookup below happens in this same Start, so it is set before the first
		// run.
		if(usePowerups){InvokeRepeating("GeneratePowerUps", 1, spawnDelay);}
		if(useBombs){InvokeRepeating("GenerateBombs", 1, spawnDelay);}
		if(useCoins){InvokeRepeating("GenerateCoins", 1, spawnDelay);}
		if(useHealth){
		}

		vam = GetComponent<VoxelArenaManager>();
    }

	void GeneratePowerUps()
	{

		// At the cap the run does nothing; the count only falls when a pickup message arrives, so
		// spawning resumes on the tick after a collection.
		if(currentPowerups >= maxPowerups)
		{
			return;
		}

		if(currentPowerups == maxPowerups){
			currentPowerups = maxPowerups;
		}

		// The list is rebuilt on every run because slots fill and empty between ticks, and a slot
		// counts as free only while nothing is parented under it.
		powerPosition.Clear();

		int childCount = 0;
		foreach(Transform t in powerPositions)
		{
			if(t.childCount == 0)
			{
                powerPosition.Add(t);
				childCount++;
			}
		}

		// Both prefab and slot are drawn uniformly, so 3 prefabs and 4 free slots give each prefab
		// a 1 in 3 chance and each slot a 1 in 4 chance.
		if(randomPowerUp){
			int powerUpIndex = Random.Range(0,powerUps.Length);
			int randomLocationIndex = Random.Range(0,powerPosition.Count);

            GameObject newPowerUp = (GameObject)Instantiate(powerUps[powerUpIndex], powerPosition[randomLocationIndex].transform.position, powerPosition[randomLocationIndex].transform.rotation);
            newPowerUp.transform.parent = powerPosition[randomLocationIndex].transform;

		}else{

			foreach(Transform t in powerPosition)
			{
				if(t.childCount == 0)
				{
                    GameObject newPowerUp = (GameObject)Instantiate(powerUps[0], t.transform.position, t.transform.rotation);
                    newPowerUp.transform.parent = t.transform;
					break;
				}
			}
		}
		
		currentPowerups++;

	}

	/// <summary>
	/// The boost goes to RacingManager when one exists, and otherwise to the VoxelArenaManager
	/// found in Start.
	/// </summary>
	public void BoostPowerUp(GameObject g)
	{
		currentPowerups--;

		if(!RacingManager.Instance)
		{
			vam.UpdatePlayerBoost();
		}else{
			RacingManager.Instance.UpdatePlayerBoost();
		}
		
    }

	void GenerateBombs()
	{

		if(currentBombs >= maxBombs)
		{
			return;
		}

		if(currentBombs == maxBombs){
			currentBombs = maxBombs;
		}

		// The array length is slots minus live bombs, so 5 slots with 2 live bombs give 3 entries,
		// which matches the free slots found below when each live bomb sits under its own slot.
		bombSpawnPosition = new Transform[bombSpawnPositions.childCount - currentBombs];
		
		int childCount = 0;
		foreach(Transform t in bombSpawnPositions)
		{
			if(t.childCount == 0)
			{
				bombSpawnPosition[childCount] = t;
				childCount++;
			}
		}

		int powerUpIndex = Random.Range(0,bombs.Length);
		int randomLocationIndex = Random.Range(0,bombSpawnPosition.Length);

		GameObject newPowerUp = (GameObject)Instantiate(bombs[powerUpIndex], bombSpawnPosition[randomLocationIndex].transform.position, bombSpawnPosition[randomLocationIndex].transform.rotation);
		newPowerUp.transform.parent = bombSpawnPosition[randomLocationIndex].transform;
		currentBombs++;

    }

	public void BombPowerUp(GameObject g)
	{
		currentBombs--;
	}

	void GenerateCoins()
	{

		if(currentCoins >= maxCoins)
		{
			return;
		}

		if(currentCoins == maxCoins){
			currentCoins = maxCoins;
		}

		coinSpawnPosition = new Transform[coinSpawnPositions.childCount - currentCoins];
		
		int childCount = 0;
		foreach(Transform t in coinSpawnPositions)
		{
			if(t.childCount == 0)
			{
				coinSpawnPosition[childCount] = t;
				childCount++;
			}
		}

		int powerUpIndex = Random.Range(0,coins.Length);
		int randomLocationIndex = Random.Range(0,coinSpawnPosition.Length);

		GameObject newPowerUp = (GameObject)Instantiate(coins[powerUpIndex], coinSpawnPosition[randomLocationIndex].transform.position, coinSpawnPosition[randomLocationIndex].transform.rotation);
		newPowerUp.transform.parent = coinSpawnPosition[randomLocationIndex].transform;
		currentCoins++;

    }

	void GenerateHealth()
	{

		if(currentHealth >= maxHealth)
		{
			return;
		}

		if(currentHealth == maxHealth){
			currentHealth = maxHealth;
		}

		healthPosition = new Transform[healthPositions.childCount - currentHealth];
		
		int childCount = 0;
		foreach(Transform t in healthPositions)
		{
			if(t.childCount == 0)
			{
				healthPosition[childCount] = t;
				childCount++;
			}
		}

		int powerUpIndex = Random.Range(0,healths.Length);
		int randomLocationIndex = Random.Range(0,healthPosition.Length);

		GameObject newPowerUp = (GameObject)Instantiate(healths[powerUpIndex], healthPosition[randomLocationIndex].transform.position, healthPosition[randomLocationIndex].transform.rotation);
		newPowerUp.transform.parent = healthPosition[randomLocationIndex].transform;
		currentHealth++;

	}

	/// <summary>
	/// Random.Range with integers excludes the upper bound, so chance runs from 1 to 99 and a drop
	/// happens on 51 to 99. The drop is placed at the given position with no parent and no change
	/// to currentHealth; only its rotation comes from the first free health slot.
	/// </summary>
	public void DropHealth(Transform dropPosition)
	{
        int chance = Random.Range(1, 100);

        if (chance > 50)
        {
            healthPosition = new Transform[healthPositions.childCount - currentHealth];

            int childCount = 0;
            foreach (Transform t in healthPositions)
            {
                if (t.childCount == 0)
                {
                    healthPosition[childCount] = t;
                    childCount++;
                }
            }

            GameObject newHealthPowerUp = (GameObject)Instantiate(healths[0], dropPosition.transform.position, healthPosition[0].transform.rotation);

        }

    }

	/// <summary>
	/// Lowers the health count so a slot can refill, then has the arena manager repair the player
	/// by a third of total HP.
	/// </summary>
	public void RepairPowerUp(GameObject g)
	{
		currentHealth--;
		vam.UpdatePlayerHealth();
		
    }
}
