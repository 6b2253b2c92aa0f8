/*
 * When enabled, copies timeToComplete into TimeManager at Start. PauseTime toggles isPaused on
 * each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTime : MonoBehaviour {

	public bool isEnabled;
	public float timeToComplete;
	public bool isPaused;

	void Start () 
	{
		if(isEnabled)
		{
			TimeManager.I.timeToComplete = timeToComplete;
		}
	}

	public void PauseTime()
	{
		if(!isPaused)
		{
			isPaused = true;
		}
		else
		{
			isPaused = false;
		}
	}
}
