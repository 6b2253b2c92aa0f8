/*
 * Tracks per-player game statistics. Lifetime totals and bests are loaded from PlayerPrefs in
 * Start and written back whenever they change. Per-run values are kept only in memory. Every key
 * goes through _prefKey, so the player prefix in effect when Start runs decides whose stats load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MissionManager : MonoBehaviour {
	private static MissionManager _Instance;
	public static MissionManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<MissionManager>();
			}

			return _Instance;
		}
	}
	[Header("General game variables")]
	public int timesPlayed;
	public int enemiesDestroyedTotal;
	public int enemiesDestroyedCurrent;
	public int maxScoreTotal;
	public int maxScoreCurrent;
	public float timeSinceDamageBest;
	public float timeSinceDamageCurrent;
	// Use this for initialization
	void Start () {
		// load the player prefs saved variables
		//General game
		if(PlayerPrefs.HasKey(_prefKey("timesPlayed")) ){timesPlayed = PlayerPrefs.GetInt(_prefKey("timesPlayed"));}
		// Each stat loads only when its key exists, so a new player keeps the field's inspector or
		// default value.
		if(PlayerPrefs.HasKey(_prefKey("enemiesDestroyedTotal"))){enemiesDestroyedTotal= PlayerPrefs.GetInt (_prefKey("enemiesDestroyedTotal"));}
		if(PlayerPrefs.HasKey(_prefKey("maxScoreTotal"))) {maxScoreTotal = PlayerPrefs.GetInt (_prefKey("maxScoreTotal"));}
		if(PlayerPrefs.HasKey(_prefKey("timeSinceDamageBest"))){timeSinceDamageBest = PlayerPrefs.GetFloat (_prefKey("timeSinceDamageBest"));}

	}

	/// <summary>
	/// Builds a key as the current player's prefix plus the stat name, so each player's stats are
	/// stored apart; the prefix is read again on every call.
	/// </summary>
	private string _prefKey(string variableName){

		return PlayersList.Instance.getPrefsPrefix() + variableName;
	}

	public void UpdateTimesPlayed() {
		timesPlayed ++ ;
		PlayerPrefs.SetInt (_prefKey("timesPlayed"), timesPlayed);
	}



	public void UpdateEnemiesDestroyedTotal(){
		enemiesDestroyedTotal ++;
		PlayerPrefs.SetInt (_prefKey("enemiesDestroyedTotal"),enemiesDestroyedTotal);

	}
	/// <summary>
	/// Only a strictly higher score is kept and saved; with a best of 120, a new 100 or 120 changes
	/// nothing.
	/// </summary>
	public void UpdateMaxScoreTotal(int newBestScore){
		if (newBestScore > maxScoreTotal) {
			maxScoreTotal = newBestScore;
			PlayerPrefs.SetInt (_prefKey("maxScoreTotal"), maxScoreTotal);
		}
	}
	
	/// <summary>
	/// Same rule as the score: a longer time without damage replaces and saves the best, and an
	/// equal or shorter one is ignored.
	/// </summary>
	public void UpdateTimeSinceDamageBest(float newTime){
		if (newTime > timeSinceDamageBest) {
			timeSinceDamageBest = newTime;
			PlayerPrefs.SetFloat (_prefKey("timeSinceDamageBest"), timeSinceDamageBest);
		}
	}

	/// <summary>
	/// The Current values are never saved or loaded, so they start at zero or their inspector value
	/// each session.
	/// </summary>
	public void UpdateEnemiesDestroyedCurrent() {
		enemiesDestroyedCurrent ++;
	}
	public void UpdateMaxScoreCurrent(int score){
		maxScoreCurrent = score;
	}
	public void UpdateTimeSinceDamageCurrent(float time){
		timeSinceDamageCurrent = time;
	}

}
