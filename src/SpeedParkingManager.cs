/*
 * Runs a parking level, on the SimulatorManager object. levelNumber is the level chosen in the
 * menu. With useBumps, each bump RegisterBump gets counts, and one beyond maxBumps ends the game
 * as a fail by bumps. Coins picked up arrive as CoinCollected. Parking in the spot saves the level
 * as the highest unlocked one and shows the next-level button, whose NextLevel saves the next level
 * as the menu's level buttons save a chosen one (its LevelReset then reloads the scene).
 */
using UnityEngine;

public class SpeedParkingManager : MonoBehaviour {

	private static SpeedParkingManager _Instance;

	public static SpeedParkingManager Instance {
		get {
			if(_Instance == null){
				_Instance = FindObjectOfType<SpeedParkingManager> ();
			}
			return _Instance;
		}
	}

	public int levelNumber;

	[Header("Bumps")]
	public bool useBumps;
	public int maxBumps = 3;
	public int bumps;
	public bool endByBumps;

	[Header("Coins")]
	public int coinsCollected;

	[Header("UI References")]
	public GameObject nextLevelButton;

	void Start () {
		this.levelNumber = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "_OrderLevelNumber");
	}

	public void RegisterBump () {
		this.bumps++;

		if (this.bumps > this.maxBumps) {
			this.endByBumps = true;
			GameManager.I.EndGame ("Fail");
		}
	}

	public void CoinCollected (GameObject g) {
		this.coinsCollected++;
	}

	public void SetMaxUnlockedLevel () {
		int unlockedLevelCount = PlayerPrefs.GetInt (PlayersList.Instance.getPrefsPrefix () + "_UnlockedLevelCount");

		if (this.levelNumber > unlockedLevelCount) {
			PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_UnlockedLevelCount", this.levelNumber);
		}
	}

	public void ToggleNextLevel (bool state) {
		this.nextLevelButton.SetActive (state);
	}

	public void NextLevel () {
		PlayerPrefs.SetInt (PlayersList.Instance.getPrefsPrefix () + "_OrderLevelNumber", this.levelNumber + 1);
		PlayerPrefs.SetString (PlayersList.Instance.getPrefsPrefix () + "SelectedLevelGameObjectName", "Level " + (this.levelNumber + 1));
	}
}
