/*
 * The game's vehicle and opponent catalogue and the prefix of every PlayerPrefs key. The active
 * index lists hold, in list order, the indexes of the entries whose type matches the chosen mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayersList : MonoBehaviour {

	private static PlayersList _Instance;

	/// <summary>
	/// Returns the instance Awake recorded; before that it searches the scene for one, and gives
	/// null if there is none.
	/// </summary>
	public static PlayersList Instance {
		get {
			if(_Instance == null){
				_Instance = FindObjectOfType<PlayersList> ();
			}
			return _Instance;
		}
	}

	public string prefsPrefix;

	[Header("Vehicles")]
	public PlayerSettings[] player;
	/// <summary>
	/// Holds indexes into player, not the entries themselves, and is filled by
	/// CreateActivePlayerListByMode.
	/// </summary>
	public int[] activePlayerIndexes;

	[Header("Opponents")]
	public OpponentSettings[] opponent;
	public int[] activeOpponentIndexes;

	void Awake () {
		_Instance = this;
	}

	public string getPrefsPrefix () {
		return this.prefsPrefix;
	}

	/// <summary>
	/// Scans player in order and keeps each index whose type, cast to int, equals mode. For
	/// example, types casting to 0, 1, 0 with mode 0 give {0, 2}. No match gives an empty array,
	/// and the previous list is replaced, not merged.
	/// </summary>
	public void CreateActivePlayerListByMode (int mode) {
		List<int> indexes = new List<int> ();
		for (int i = 0; i < this.player.Length; i++) {
			if ((int)this.player [i].type == mode) {
				indexes.Add (i);
			}
		}
		this.activePlayerIndexes = indexes.ToArray ();
	}

	/// <summary>
	/// Builds activeOpponentIndexes the same way from opponent, independently of the player list.
	/// </summary>
	public void CreateActiveOpponentListByMode (int mode) {
		List<int> indexes = new List<int> ();
		for (int i = 0; i < this.opponent.Length; i++) {
			if ((int)this.opponent [i].type == mode) {
				indexes.Add (i);
			}
		}
		this.activeOpponentIndexes = indexes.ToArray ();
	}
}

[Serializable]
public class PlayerSettings : ShopSettings {
	public GameObject prefab;
	public ModeSettings.Type type;

	[Header("Unlock")]
	public bool unlockWithStars;
	public int starsToUnlock;
	public bool unlockByLevel;
	public int unlockLevelNumber;

	[Header("Upgrades")]
	public string[] upgradeName;
	public float[] startingValue;
	public float[] upgradeValue;
	public int[] upgradePrice;
}

[Serializable]
public class OpponentSettings {
	public GameObject prefab;
	public ModeSettings.Type type;
}
