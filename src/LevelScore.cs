/*
 * Holds a level's win score and leaderboard ID, and loads the saved best combo score at Start.
 */
using UnityEngine;

public class LevelScore : MonoBehaviour {

	public float winScore;
	public int bestScore;
	public string leaderboardID;

	void Start () {
		bestScore = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_bestComboScore");	
	}
}
