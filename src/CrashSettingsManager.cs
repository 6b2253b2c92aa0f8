/*
 * Backs the crash settings menu. Start loads or seeds per-profile PlayerPrefs for the difficulty
 * index, the car opponent count and the car spawn delay. It also seeds the survival and tank-hunt
 * entries that the endless arena reads. The setter methods step these values within their bounds
 * and save them at once. Update mirrors them into the labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrashSettingsManager : MonoBehaviour {

	[Header ("BOUNCE")]
	public bool isBounceOn;
	public GameObject bounceOffButton;
	public GameObject bounceOnButton;


	/// <summary>
	/// Update indexes difficultyName with currentDifficultyLevelIndex, so it needs an entry for
	/// every index that SetDifficulty allows.
	/// </summary>
	public string[] difficultyName;
	public int[] difficultyLevel;
	public Text difficultyLabel;
	[Header ("Difficulty")]
	public int currentDifficultyLevelIndex = 1;


	[HideInInspector]public Text oppCountLabelCar;
	[HideInInspector]public Text spawnDelayLabelCar;

	[HideInInspector]public int opponentCountCar = 3;
	
	[HideInInspector]public float spawnDelayCar = 7;
	
	[HideInInspector]public int minOppCountCar = 2;
	
	[HideInInspector]public int maxOppCountCar = 9;
	
	[HideInInspector]public float minSpawnDelayCar = 5;
	
	[HideInInspector]public float maxSpawnDelayCar = 10;

	
	void Start () {
		// A saved index wins. Otherwise the inspector default is saved so the key exists from then
		// on.
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "_difficultyLevelIndex")){
			currentDifficultyLevelIndex = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "_difficultyLevelIndex");
			Debug.Log ("Difficulty Level (Index/Start()): "+ currentDifficultyLevelIndex);
		}else{
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_difficultyLevelIndex", currentDifficultyLevelIndex);
		}

		// survival and tank hunt start from the car's defaults.
		foreach (string mode in new string[] { "Survival", "Tank" }) {
			if (!PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "_maxOpponents" + mode)) {
				PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_maxOpponents" + mode, opponentCountCar);
			}
			if (!PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "_spawnDelay" + mode)) {
				PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_spawnDelay" + mode, Mathf.RoundToInt (spawnDelayCar));
			}
		}

		//car
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () +"_maxOpponentsCar")){
			opponentCountCar = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () +"_maxOpponentsCar");
		}else{
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () +"_maxOpponentsCar", opponentCountCar);
		}
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "_spawnDelayCar")){
			// The delay is stored as an int, so after loading it is always a whole number of
			// seconds.
			spawnDelayCar = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () +"_spawnDelayCar" );
		}else{
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_spawnDelayCar", Mathf.RoundToInt(spawnDelayCar) );
		}
		//car

		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_superBounceMode",0);
		//bounce off as default.
		isBounceOn = false;			


	}

	public void SetDifficulty (bool increase)
	{
		if (increase) {
			currentDifficultyLevelIndex++;
			// The index is clamped to the range 0 to Length - 1. For example, with 4 levels,
			// stepping up from 3 gives 4, which is set back to 3.
			if (currentDifficultyLevelIndex >= difficultyLevel.Length - 1) {
				currentDifficultyLevelIndex = difficultyLevel.Length - 1;
			}
		} else {
			currentDifficultyLevelIndex--;
			if (currentDifficultyLevelIndex <= 0) {
				currentDifficultyLevelIndex = 0;
			}
		}

		Debug.Log ("Difficulty Level (Index): "+ currentDifficultyLevelIndex);

		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_difficultyLevelIndex", currentDifficultyLevelIndex);
	}
	

	void Update () {
		oppCountLabelCar.text = opponentCountCar.ToString ();
		spawnDelayLabelCar.text = spawnDelayCar.ToString ();
		difficultyLabel.text = difficultyName [currentDifficultyLevelIndex].ToString ();
	}

	public void SetOpponentCountCar (bool increase)
	{
		if (increase) {
			opponentCountCar++;
			// The count is clamped between minOppCountCar and maxOppCountCar, which is 2 to 9 by
			// default, and saved under the key that the car mode reads.
			if (opponentCountCar >= maxOppCountCar) {
				opponentCountCar = maxOppCountCar;
			}
		} else {
			opponentCountCar--;
			if (opponentCountCar <= minOppCountCar) {
				opponentCountCar = minOppCountCar;
			}
		}

		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () +"_maxOpponentsCar", opponentCountCar);

	}

	public void SetOpponentCountSurvival (bool increase)
	{//not used
		
	}

	public void SetOpponentCount (bool increase)
	{
		//not used
	}
	public void SetDelayValue (bool increase)
	{
		//not used
	}
	public void SetDelayValueSurvival (bool increase)
	{
		//not used
	}

	public void SetDelayValueCar (bool increase)
	{
		if (increase) {
			spawnDelayCar++;
			// The delay is clamped between 5 and 10 by default. It is saved rounded because
			// PlayerPrefs stores it as an int.
			if (spawnDelayCar >= maxSpawnDelayCar) {
				spawnDelayCar = maxSpawnDelayCar;
			}
		} else {
			spawnDelayCar--;
			if (spawnDelayCar <= minSpawnDelayCar) {
				spawnDelayCar = minSpawnDelayCar;
			}
		}

		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () +"_spawnDelayCar", Mathf.RoundToInt( spawnDelayCar) );
	}
	public void ToggleBounceMode()
	{
		// Each call flips the mode, shows only the matching button and saves 1 for on or 0 for
		// off.
		isBounceOn = !isBounceOn;

		int bounceMode;
		if (isBounceOn) {
			bounceMode = 1;
			bounceOnButton.SetActive (true);
			bounceOffButton.SetActive (false);
			} else {
			bounceMode = 0;
			bounceOnButton.SetActive (false);
			bounceOffButton.SetActive (true);
			}

			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_superBounceMode", bounceMode);
	}

}
