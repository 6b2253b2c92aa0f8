/*
 * Saves this level's star time and score thresholds to PlayerPrefs under keys built from the
 * player's prefix and this object's name.
 */
using UnityEngine;

public class StarsManager : MonoBehaviour {

	public GameObject starsPlaceholder;
	public int oneStarTime;
	public int twoStarsTime;
	public int threeStarsTime;
	
	[Header("Score")]
	public int oneStarScore;
	public int twoStarsScore;
	public int threeStarsScore;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void MenuSetStarsData()
	{
		string stage = gameObject.name.ToString();
		// Thresholds are stored as comma-separated text, for example 60,45,30 for the one, two and
		// three star times.
		string times = oneStarTime + "," + twoStarsTime + "," + threeStarsTime;
		PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix()+ "starTimesData_Level " + stage, times);
		string scores = oneStarScore + "," + twoStarsScore + "," + threeStarsScore;
		Debug.Log(scores);
		Debug.Log("starScoreData_Level " + stage);
		PlayerPrefs.SetString(PlayersList.Instance.getPrefsPrefix()+ "starScoreData_Level " + stage, scores);
	}
}
