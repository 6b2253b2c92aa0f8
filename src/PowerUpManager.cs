using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour {

	public int spawnDelay;									// Delay time in seconds before powerup spawns again
	public GameObject powerUpLabel;							// Text UI which will pop up when player collects powerup

	[Header("PowerUp Variables")]	
	public Transform spawnPositions;						// Parent Transform which has the spawn positions for the power ups
	public Transform[] spawnPosition;						// Array of possible Power Up spawn Transforms
	public GameObject[] powerUps;							// Array of Power Ups in the game scene

	[Header("Coin Variables")]	
	public Transform coinSpawnPositions;					// Parent Transform which has the spawn positions for the coins
	public Transform[] coinSpawnPosition;					// Array of possible Coin spawn Transforms
	public GameObject[] coins;								// Array of Coins in the game scene

	// Use this for initialization
	void Start () {
		// Adds powerup spawn transforms into their array
		spawnPosition = new Transform[spawnPositions.childCount];	
		int i = 0;
		foreach (Transform child in spawnPositions) {
			spawnPosition [i] = child;
			i++;
		}

		string isSpecial = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix () + "isSpecial");
		string isSurvival = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix () + "isSurvival");

		foreach (GameObject pu in powerUps) {
			// If special or survival mode is active, do not spawn health power up
			if ((isSpecial == "Yes" || isSurvival == "Yes") && pu.GetComponent<PowerUp> ().giveHealth) {
				continue;
			}

			// Gets random index from spawnPosition array
			int pIndex = Random.Range (0, spawnPosition.Length);

			// Checks if the transform is already assigned, if it is, reassigns new spot
			if (spawnPosition [pIndex].transform.childCount > 0) {
				Debug.Log ("Already occupied spawn transform, calculating new one...");
				pIndex = Random.Range (0, spawnPosition.Length);
			} 

			// Spawns Powerup
			pu.transform.position = spawnPosition[pIndex].transform.position;
			pu.transform.SetParent (spawnPosition [pIndex].transform);
					

		}


	}

	// Sends power up to respawn transform and sends coroutine AssignNewPowerUpPosition
	public void SendPowerUpToRespawn (GameObject g) {
		g.SetActive (false);
		StartCoroutine (AssignNewPowerUpPosition (g));
	}

	// Sends coin to respawn transform and sends coroutine AssignNewCoinPosition
	public void SendCoinToRespawn (GameObject g) {
		g.SetActive (false);
		StartCoroutine (AssignNewCoinPosition (g));
	}
		

	public void SpawnCoins () {
		
		// Add spawn Transforms in coinSpawn array
		coinSpawnPosition = new Transform[coinSpawnPositions.childCount];	
		int j = 0;
		foreach (Transform child in coinSpawnPositions) {
			coinSpawnPosition [j] = child;
			j++;
		}
		foreach (GameObject c in coins) {
			// Generates random spawn index from array
			int cIndex = Random.Range (0, coinSpawnPosition.Length);

			// Checks if the transform is already assigned to a coin gameobject. If it is, then it reassigns a new one
			if (coinSpawnPosition [cIndex].transform.childCount > 0) {
				Debug.Log ("Already occupied spawn transform, calculating new one...");
				cIndex = Random.Range (0, coinSpawnPosition.Length);
			} 

			// Spawns Coins
			c.transform.position = coinSpawnPosition[cIndex].transform.position;
			c.transform.SetParent (coinSpawnPosition [cIndex].transform);
		}
	}

	private IEnumerator AssignNewCoinPosition (GameObject g) {
		// Generates random spawn index from array
		int cIndex = Random.Range (0, coinSpawnPosition.Length);

		// Checks if the transform is already assigned to a coin gameobject. If it is, then it reassigns a new one
		if (coinSpawnPosition [cIndex].transform.childCount > 0) {
			Debug.Log ("Already occupied spawn transform, calculating new one...");
			cIndex = Random.Range (0, coinSpawnPosition.Length);
		} 

		// Moves Coin into new transform position and sets parent transform
		g.transform.position = coinSpawnPosition[cIndex].transform.position;
		g.transform.SetParent (coinSpawnPosition [cIndex].transform);

		// Waits random from 1 to spawnDelay, then reactivates coin
		yield return new WaitForSeconds (Random.Range(1, spawnDelay));
		g.SetActive (true);
	}

	private IEnumerator AssignNewPowerUpPosition (GameObject g) {
		// Generates random spawn index from array
		int pIndex = Random.Range (0, spawnPosition.Length);

		// Checks if the transform is already assigned, most likely to have already assigned to a powerup gameobject. If it is, then it reassigns a new one
		if (spawnPosition [pIndex].transform.childCount > 0) {
			Debug.Log ("Already occupied spawn transform, calculating new one...");
			pIndex = Random.Range (0, spawnPosition.Length);
		} 

		// Moves powerup into new transform position and sets parent transform
		g.transform.position = spawnPosition[pIndex].transform.position;
		g.transform.SetParent (spawnPosition [pIndex].transform);

		// Waits spawnDelay time in seconds, then reactivates powerup
		yield return new WaitForSeconds (spawnDelay);
		g.SetActive (true);

	}

	// Pops up a label over the car to indicate coin was collected with value and adds the cash value to the total cash
	public void CoinCollected (GameObject g) {
		Debug.Log("POKUPIJO COIJN?");
		StartCoroutine (CoinCollectDelayed(g));
	}

	private IEnumerator CoinCollectDelayed (GameObject g) {
		ArenaEndlessManager aem = this.gameObject.GetComponent<ArenaEndlessManager> ();
		aem.coinsCollectedCount++;
		aem.oppCounterLabel.text = "Coins collected: " + aem.coinsCollectedCount;
		aem.coinCashCollected += g.GetComponent<PowerUp> ().coinValue;
		aem.dmgCounterLabel.text = "Cash Earned: $" + aem.coinCashCollected;
		powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "+ $" + g.GetComponent<PowerUp>().coinValue + " cash";
		powerUpLabel.SetActive (true);
		SendCoinToRespawn (g);
		yield return new WaitForSeconds (1);
		powerUpLabel.SetActive (false);
	}

	public void RepairPowerUp (GameObject g) {
		StartCoroutine (RepairPowerUpDelayed(g));
	}

	// Pops up a label over the car to indicate the powerup was collected and repairs car
	private IEnumerator RepairPowerUpDelayed (GameObject g) {
		GameManager.I.playerObject.GetComponent<EVP.VehicleDamage>().RepairReset(3);
		powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Repairing...";
		powerUpLabel.SetActive (true);
		SendPowerUpToRespawn (g);
		yield return new WaitForSeconds (1);
		powerUpLabel.SetActive (false);
	}

	public void BoostPowerUp (GameObject g) {
		StartCoroutine (BoostPowerUpDelayed(g));
	}

	// Pops up a label over the car to indicate the powerup was collected and adds 100 boost to the current boost value
	private IEnumerator BoostPowerUpDelayed (GameObject g) {
		powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Boost Added...";
		GameManager.I.playerObject.GetComponent<PlayerHandler>().currentBoost += 100.0f;
		powerUpLabel.SetActive (true);
		SendPowerUpToRespawn (g);
		yield return new WaitForSeconds (1);
		powerUpLabel.SetActive (false);
	}

	public void ExplosionPowerUp (GameObject g) {
		StartCoroutine (ExplosionPowerUpDelayed(g));
	}

	// Hides the powerup, then pops up a label over the car to indicate the powerup was collected
	private IEnumerator ExplosionPowerUpDelayed (GameObject g) {
		powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "BOOOM!!!";
		g.GetComponent<MeshRenderer> ().enabled = false;
		yield return new WaitForSeconds (1);
		powerUpLabel.SetActive (true);
		SendPowerUpToRespawn (g);
		yield return new WaitForSeconds (1);
		powerUpLabel.SetActive (false);
		g.GetComponent<MeshRenderer> ().enabled = true;
	}

	public void StrengthPowerUp (GameObject g) {
		StartCoroutine (StrengthPowerUpDelayed(g));
	}

	// Pops up a label over the car to indicate the powerup was collected
	private IEnumerator StrengthPowerUpDelayed (GameObject g) {
		powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Invincible...";
		powerUpLabel.SetActive (true);
		SendPowerUpToRespawn (g);
		yield return new WaitForSeconds (1);
		powerUpLabel.SetActive (false);
	}






}
