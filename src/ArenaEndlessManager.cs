/*
 * Runs the endless arena round. On start it reads per-profile PlayerPrefs flags to choose between
 * the normal, survival and tank-hunt modes, and sets up the labels and cameras to match. It then
 * spawns opponents on a repeating timer. RegisterOpponent and AI_Died are called from outside, and
 * together with OpponentDied they keep totalOpponents and the aiCars/aiTransforms arrays in step
 * with the tagged cars in the scene. Update watches the player's DamageManager every frame to
 * drive the health slider and end the game on a crush. Cash builds up in roundScore through
 * several methods that each refresh the same label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ArenaEndlessManager : MonoBehaviour {

	public DamageManager player;
	public Slider playerSlider;
	public int totalPlayerParts;
	public GameObject notificationLabel;
	public GameObject repairLabel;
	public bool overridePlayerData;
	public float velocityAdd;
	public float looseAdd;
	public float breakAdd;

	[Header("Camera Configs")]
	public GameObject normalCamSettings;
	public GameObject huntCamSettings;

	[Header("Total cars?")]
	public int totalOpponents;

	[Header("Score Varibles")]
	public int roundScore = 0;


	[Header("Endless Variables")]
	public Text oppCounterLabel;
	public Text dmgCounterLabel;
	public int deadOpponentCount =0;
	public int maxOpponents = 3;
	public Transform spawnPositions;
	public Transform[] spawnPosition;
	public GameObject[] opponentCars;

	[Header("Active opponents")]
	public GameObject[] aiCars;
	public Transform[] aiTransforms;

	int currentCarIndex;

	[Header("Survival Variables")]
	public bool isSurvival;
	public bool overrideAIData;
	public Text loadingTitleLabel;
	public Text loadingHowToLabel;
	public int coinsCollectedCount = 0;
	public int coinCashCollected = 0;
	public string survivalLID;
	public string huntLID;

	[Header("Special Variables")]
	public bool specialMode;
	public Color scoreIncreaseColor = Color.green;
	public int specialModeMaxOpponents = 1;

	public float velocityAddAI = 8;
	public float looseAddAI = 15;
	public float breakAddAI = 50;
	public float torqueAddAI = 350;
	public float antirollAddAI = 2500;

	void Start ()
	{
		normalCamSettings.SetActive (false);
		huntCamSettings.SetActive (false);

		//special check
		string special = "No";
		// The key is per profile through the prefix. A missing key leaves "No", so the mode stays
		// off.
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "isSpecial")) {
			special = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix () + "isSpecial");
		} 
		if (special == "Yes") {
			specialMode = true;
			overrideAIData = false;
			maxOpponents = maxOpponents + specialModeMaxOpponents;
		}

		if (specialMode) {
			// The health panel is hidden in tank hunt because Update and PrepareValues skip all
			// player-damage handling there.
			playerSlider.transform.parent.gameObject.SetActive (false);
		}

		//survival check
		string survival = "No";
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "isSurvival")) {
			survival = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix()+ "isSurvival");
		} 
		// Survival turns overrideAIData back on even if the special block cleared it, so spawned
		// cars in survival get the AI buffs in SpawnThings.
		if (survival == "Yes") {
			isSurvival = true;
			overrideAIData = true;
		}

		if(isSurvival && overrideAIData){
			oppCounterLabel.text = "Coins collected: "+coinsCollectedCount.ToString ();
			loadingTitleLabel.text = "ARENA SURVIVAL READY";
			loadingHowToLabel.text = "In Arena Survival mode you are advised to avoid AI opponents as they're nearly indestructible and lot more aggressive. \n\nTo earn cash, collect as many coins in 5 minutes. \nAnd SURVIVE as long as you can!\n\nGood luck!";
			// Coins are spawned only when survival is on and the AI override is set.
			gameObject.GetComponent<PowerUpManager> ().SpawnCoins ();
		}

		if (!isSurvival) {
			oppCounterLabel.text = "Opponents crushed: " + deadOpponentCount.ToString ();
		}

		// This block runs after the non-survival label block, so its texts win when special mode
		// is on.
		if(specialMode){
			oppCounterLabel.text = "Opponents crushed: " + deadOpponentCount.ToString ();
			loadingTitleLabel.text = "TANK HUNT READY";
			loadingHowToLabel.text = "In Tank Hunt Mode you are indestructible.\nChase down opponents and shoot them down. \n\nYou earn some cash per shot and leaderboard is enabled.\nCrash as many cars possible in 5 minutes.\n\nGood luck!";
		}

		dmgCounterLabel.text = "Cash Earned: $0";

		// Both coroutines wait half a second before touching the player. OverridePlayerValues is
		// skipped in tank hunt, matching PrepareValues, which also does nothing in that mode.
		StartCoroutine (PrepareValues ());
		if (!specialMode) {
			StartCoroutine (OverridePlayerValues ());
		}

		deadOpponentCount = 0;


		//max opponents / spawn delay setup
		int maxOpp = 0;
		int spawnD = 0;
		// Tank hunt is checked before survival, so if both flags are set the tank values are used.
		// A key that was never saved reads as 0.
		if (!specialMode && !isSurvival) {
			maxOpp = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix ()+"_maxOpponentsCar");
			spawnD = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix ()+"_spawnDelayCar");
		}else if (specialMode) {
			maxOpp = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix ()+"_maxOpponentsTank");
			spawnD = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix ()+"_spawnDelayTank");
		} else if (isSurvival) {
			maxOpp = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix ()+"_maxOpponentsSurvival");
			spawnD = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix ()+"_spawnDelaySurvival");
		}

		maxOpponents = maxOpp;
		float spawnDelay = spawnD;


		// The first spawn comes after 5 s in tank hunt and 10 s otherwise. After that, one comes
		// every spawnDelay seconds. In tank hunt the main camera follows the object tagged Turret
		// instead of the car.
		if (specialMode) {
			InvokeRepeating ("SpawnThings", 5, spawnDelay);
			huntCamSettings.SetActive (true);

			EVP.VehicleCameraController cc = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<EVP.VehicleCameraController> ();
			cc.target = GameObject.FindGameObjectWithTag ("Turret").transform;

		} else {
			InvokeRepeating ("SpawnThings", 10, spawnDelay);
			normalCamSettings.SetActive (true);
		}


		// This index limits which opponent prefabs SpawnThings may pick.
		currentCarIndex = SceneVehicleSpawner.Instance.currentPlayerIndex;
	}


	void SpawnThings ()
	{
		// The spawn-point list is rebuilt from the children on every call, so it follows any
		// change to spawnPositions.
		spawnPosition = new Transform[spawnPositions.childCount];
		int c1 = 0;
		foreach (Transform t in spawnPositions) {
			spawnPosition [c1] = t;
			c1++;
		}


		// A car spawns only while totalOpponents differs from maxOpponents. RegisterOpponent
		// clamps the count to the maximum, and OpponentDied lowers it again to free a slot.
		if (totalOpponents != maxOpponents) {

			int spawnIndex = Random.Range (0, spawnPositions.childCount);

			int opponentIndex = 0;
			int OppLimiter = 0;
			
					
			// Random.Range with ints excludes the upper bound. For example, currentCarIndex 2
			// gives OppLimiter 6 and an index from 0 to 5.
			OppLimiter = currentCarIndex + 4; // Average opponents for each car.
			opponentIndex = Random.Range (0, OppLimiter);
					

			GameObject spawnCar = Instantiate (opponentCars [opponentIndex], spawnPosition [spawnIndex].transform.position, spawnPosition [spawnIndex].transform.rotation) as GameObject;

			// Survival cars get their values overridden half a second after they appear.
			if (isSurvival && overrideAIData) {
				StartCoroutine (OverrideAIValues (spawnCar));
			}

			StartCoroutine (OpponentReadyNotif ());

		}
	}

	/// <summary>
	/// The count is clamped to the maximum. For example, with a maximum of 3 and a count already at
	/// 3, it goes up to 4 and is set back to 3. The arrays are then rebuilt from every tagged car,
	/// dead ones included.
	/// </summary>
	public void RegisterOpponent ()
	{
		totalOpponents++;

		if (totalOpponents >= maxOpponents) {
			totalOpponents = maxOpponents;
		}

		GameObject[] list = GameObject.FindGameObjectsWithTag ("OtherPlayerCar");
		aiCars = new GameObject[list.Length];
		aiTransforms = new Transform[list.Length];

		int ct = 0;
		foreach (GameObject g in list) {
			aiCars [ct] = g;
			aiTransforms [ct] = g.transform;
			ct++;
		}
	}
	/// <summary>
	/// After this runs, aiCars and aiTransforms hold only the tagged cars whose DamageManager is
	/// not dead, in FindGameObjectsWithTag order. The first pass counts the living cars so the
	/// final arrays can be sized exactly.
	/// </summary>
	public void CleanUpOpponents ()
	{
		GameObject[] list = GameObject.FindGameObjectsWithTag ("OtherPlayerCar");
		aiCars = new GameObject[list.Length];
		aiTransforms = new Transform[list.Length];

		int ct0 = 0;
		int alive = 0;

		//register all ai objects/transform/count
		foreach (GameObject g in list) {
			aiCars [ct0] = g;
			aiTransforms [ct0] = g.transform;

			if (!g.GetComponent<DamageManager> ().isDead) {
				alive++;
			}

			ct0++;
		}

		//register living ai.
		aiCars = new GameObject[alive];
		aiTransforms = new Transform[alive];

		int ct1 = 0;
		foreach (GameObject g in list) {			
			if (!g.GetComponent<DamageManager> ().isDead) {
				aiCars [ct1] = g;
				aiTransforms [ct1] = g.transform;
				ct1++;
			}
		}		
		//cleaned opponents.
	}

	IEnumerator OpponentReadyNotif ()
	{
		notificationLabel.gameObject.GetComponentInChildren<Text> ().text = "Next opponent ready!";
		notificationLabel.SetActive (true);
		yield return new WaitForSeconds (1f);
		notificationLabel.SetActive (false);
	}

	/// <summary>
	/// The player buffs apply only when overridePlayerData is set in the inspector.
	/// </summary>
	IEnumerator OverridePlayerValues ()
	{
		yield return new WaitForSeconds (.5f);
		if (overridePlayerData) {
			player.GetComponent<DamageManager> ().OverridePlayerValues (velocityAdd, looseAdd, breakAdd);
		}
	}

	IEnumerator OverrideAIValues (GameObject carAI)
	{
		yield return new WaitForSeconds (.5f);
		carAI.GetComponent<DamageManager> ().OverrideAIValues (velocityAddAI, looseAddAI, breakAddAI, torqueAddAI, antirollAddAI);
	}

	/// <summary>
	/// The slider range depends on the damage model. It uses the part count when there is no
	/// deformation and maxDamage when deformation is on. Update then counts down within that same
	/// range.
	/// </summary>
	IEnumerator PrepareValues ()
	{
		yield return new WaitForSeconds (.5f);
		if (!specialMode) {
			
				player = GameManager.I.playerObject.GetComponent<DamageManager>();
				
				if (!player.useDeform) {
					totalPlayerParts = player.totalParts;
					playerSlider.maxValue = totalPlayerParts;
					playerSlider.value = totalPlayerParts;
				}

				if (player.useDeform) {
					playerSlider.maxValue = player.maxDamage;
					playerSlider.value = player.maxDamage;
				}

		}
	}	

	void Update ()
	{
		// This is the part-detachment mode. The game ends once more than totalParts - 2 parts are
		// gone. For example, with 12 parts it ends at 11 detached. Clearing inGame stops this
		// branch, so EndGameDelay starts only once.
		if (GameManager.I.inGame && !specialMode && !player.useDeform) {
			playerSlider.value = (totalPlayerParts - player.detachedParts);
			if (player.detachedParts > player.totalParts - 2 && !specialMode) {
				StartCoroutine (EndGameDelay ());
				GameManager.I.inGame = false;
			}
		}

		// This is the deformation mode. The game ends when currentDamage reaches maxDamage, and
		// the slider shows the damage that is left.
		if (!specialMode && GameManager.I.inGame && player.useDeform) {
			playerSlider.value = (player.maxDamage - player.currentDamage);
			if (player.currentDamage >= player.maxDamage && !specialMode) {
				StartCoroutine (EndGameDelay ());
				GameManager.I.inGame = false;
			}
		}
	}

	/// <summary>
	/// The message shows for 1 s, then there are 2 more seconds before the failed result.
	/// </summary>
	IEnumerator EndGameDelay ()
	{
		notificationLabel.gameObject.GetComponentInChildren<Text> ().text = "Player crushed. Game over.";
		notificationLabel.SetActive (true);
		yield return new WaitForSeconds (1f);
		notificationLabel.SetActive (false);
		yield return new WaitForSeconds (2f);
		// Update stopped the game at the crush; EndGame ends only a running one.
		GameManager.I.inGame = true;
		GameManager.I.EndGame ("Fail");
	}

	/// <summary>
	/// Tank hunt adds no cash for a kill. Otherwise half the car's crashValue is added, using
	/// integer division, so a crashValue of 25 adds 12.
	/// </summary>
	public void AI_Died (GameObject g)
	{
		if (specialMode) {

		} else {
			int score = g.GetComponent<SAICSmartAICar> ().crashValue;
			roundScore += score / 2;
			dmgCounterLabel.text = "Cash Earned: $" + roundScore.ToString ();
		}

		DamageManager dmgManager = g.GetComponent<DamageManager> ();

		// Each detached part is parented back under the dead car's own transform.
		foreach (GameObject part in dmgManager.parts) {
			part.transform.SetParent (dmgManager.gameObject.transform);
		}
		

		// The dead car is dropped from the AI arrays at once. The counter and the spawn slot
		// change only in OpponentDied.
		CleanUpOpponents ();
		StartCoroutine (OpponentDied ());
	}

	IEnumerator OpponentDied ()
	{
		// Nothing happens once the game has ended, so a kill after the crush neither counts nor
		// frees a slot.
		if (GameManager.I.inGame) {
			notificationLabel.gameObject.GetComponentInChildren<Text> ().text = "Opponent crushed!!!";
			notificationLabel.SetActive (true);

			SoundEffects (MenuHandlerGameplay.Instance.blastSFX);

			yield return new WaitForSeconds (1f);
			notificationLabel.SetActive (false);
			// Freeing the slot lets SpawnThings add a new car on its next tick. The floor keeps
			// the count from going below zero.
			totalOpponents--;
			if (totalOpponents <= 0) {
				totalOpponents = 0;
			}
			deadOpponentCount++;
			oppCounterLabel.text = "Opponents crushed: " + deadOpponentCount.ToString ();

			//time delay to create impression that the player is very energetic and he soon recovered to keep on crashing
			yield return new WaitForSeconds (2f);

			if (!specialMode) {
				// Two seconds after the kill the player's car is repaired, except in tank hunt.
				GameManager.I.playerObject.GetComponent<EVP.VehicleDamage> ().RepairReset (3);

				repairLabel.gameObject.GetComponentInChildren<Text> ().text = "Repairing...";
				repairLabel.SetActive (true);
				yield return new WaitForSeconds (1f);
				repairLabel.SetActive (false);
			}



			yield return new WaitForSeconds (3f);
		}
	}

	/// <summary>
	/// Cash for detached parts is ignored in tank hunt. AddCashUponHit and CashOnImpact have no
	/// such mode check.
	/// </summary>
	public void AddCashForPartDeducted (int partValue)
	{
		if (specialMode) {
		} else {
			roundScore += partValue;
			dmgCounterLabel.text = "Cash Earned: $" + roundScore.ToString ();
			StartCoroutine (BlinkScore ());
		}
	}

	public void AddCashUponHit (int partValue)
	{
		roundScore += partValue;
		dmgCounterLabel.text = "Cash Earned: $" + roundScore.ToString ();
		StartCoroutine (BlinkScore ());
	}

	/// <summary>
	/// The label turns scoreIncreaseColor for half a second, then goes back to white.
	/// </summary>
	IEnumerator BlinkScore ()
	{
		dmgCounterLabel.color = scoreIncreaseColor;
		yield return new WaitForSeconds (.5f);
		dmgCounterLabel.color = Color.white;
	}

	/// <summary>
	/// A temporary object plays the clip fully in 2D (spatialBlend 0) at full volume. It is
	/// destroyed when the clip's length has passed.
	/// </summary>
	void SoundEffects (AudioClip sfxClip)
	{
		GameObject SFXPlayer = new GameObject (sfxClip.name);
		SFXPlayer.AddComponent<AudioSource> ();
		SFXPlayer.transform.localPosition = Vector3.zero;
		SFXPlayer.GetComponent<AudioSource> ().spatialBlend = 0;
		SFXPlayer.GetComponent<AudioSource> ().volume = 1;
		SFXPlayer.GetComponent<AudioSource> ().clip = sfxClip;
		SFXPlayer.GetComponent<AudioSource> ().Play ();
		Destroy (SFXPlayer, sfxClip.length);
	}

	public void ShowDistanceLabel (float dist)
	{
		// Cash is twice the distance rounded up, so a 3.2 m hit pays ceil(6.4) = 7.
		AddCashUponHit (Mathf.CeilToInt (dist * 2));
		StartCoroutine (DistanceDelayedDisplay (dist));
	}

	IEnumerator DistanceDelayedDisplay (float d)
	{
		yield return new WaitForSeconds (0.3f);
		// "N0" prints the distance as a whole number with group separators, so 3.2 shows as "3m
		// hit!".
		repairLabel.gameObject.GetComponentInChildren<Text> ().text = d.ToString ("N0") + "m hit!";
		repairLabel.SetActive (true);
		yield return new WaitForSeconds (1f);
		repairLabel.SetActive (false);

	}

	public void CashOnImpact (int amount)
	{
		roundScore += amount;
		dmgCounterLabel.text = "Cash Earned: $" + roundScore.ToString ();
		StartCoroutine (BlinkScore ());
	}
}
