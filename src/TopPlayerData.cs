/*
 * Holds score and challenge labels, a leaderboard ID and mode flags; enabling and disabling do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPlayerData : MonoBehaviour
{

	public Text topScoreLabel;
	public Text challengeLabel;
	public string leaderboardID;
	private const string format = "{0:00}:{1:00}";
	public bool isSurvival;
	public bool isHunt;

	void OnEnable()
	{
	}
	void  OnDisable()
	{
	}
	
}
