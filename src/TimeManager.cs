/*
 * Counts elapsed level time each frame while GameManager reports a running, unpaused game with
 * brakeOnStart cleared. When timeToComplete is positive it also derives a countdown in left, and
 * ends the level as a fail when that reaches zero. The formatting methods read the same timer and
 * left fields. They return the countdown when a limit is set and elapsed time otherwise.
 */
using UnityEngine;

public class TimeManager : ALRORIOSingleton<TimeManager>
{
	public const string format = "{0:00}:{1:00}";
	public float timer = 0;	
	
	private float marker;
	
	public float left;
	public float timeToComplete;	// the time available to complete each level.
	private float minutes;
	private float seconds;
	public bool isGamePaused = false;
	private bool hasEnded;
  
	void Start(){
		
	}
	
	void Update () {

		if(GameManager.I.inGame ==false || isGamePaused == true)
		{
			return;
		}
		
		if(!GameManager.I.brakeOnStart)
		{
		
			float temp = timer;
			
			if(marker == -1)
			{
				marker = timer;
			}
			
			timer +=Time.deltaTime;
			
			if(timeToComplete > 0f){
				// The extra second means timeToComplete 60 with marker 0 gives 61 at the start; at
				// timer 60.2 left is 0.8, which floors to 0 and triggers the end below.
				left = (timeToComplete - (timer - marker) + 1);
			}
			
			if(Mathf.FloorToInt(left) <= 0 && timeToComplete > 0f && !hasEnded){
				left = 0;
				// hasEnded and deactivating this object together keep the fail path to a single
				// call.
				hasEnded = true;
				AdManager.I.DisplayBanner();
				GameManager.I.EndGame("Fail");
				gameObject.SetActive(false);	// to limit execution.
			}
			
			temp = left;
		
			//format it.
			minutes = Mathf.FloorToInt(temp / 60f);
			seconds = Mathf.FloorToInt(temp - minutes * 60f);
		}
		
		GetFormatedTimeMS();
	}
	
	
	
	public string GetFormatedTimeMS() 
	{
		float temp = 0f;
		
		if(!GameManager.I.brakeOnStart)
		{
			//show seconds for the end result.
			if(timeToComplete >0){
				temp = left;
			}else{
				temp = timer;
			}
			
			//format it.
			minutes = Mathf.FloorToInt(temp / 60f);
			seconds = Mathf.FloorToInt(temp - minutes * 60f);
		}
		
		//send the clean float back and let each situation format it as needed.
		return temp.ToString("F2");
	}
	
	public string GetFormatedTime() 
	{
		
		float temp;
		
		//show seconds for the end result.
		if(timeToComplete >0){
			temp = left;
		}else{
			temp = timer;
		}
		
		//format it.
		minutes = Mathf.FloorToInt(temp / 60f);
		seconds = Mathf.FloorToInt(temp - minutes * 60f);
		// For 125.7 seconds this gives minutes 2 and seconds 5, shown as 02:05.
		string textTime = string.Format(format, minutes, seconds);
		
		return textTime;
	}	
	
	public float getTimePassed(){
		return timer;
	}
	
	public void AddTimeByAIDeath(float amount){
		// Raising the limit lengthens the countdown from the next frame, since Update recomputes
		// left from timeToComplete.
		timeToComplete += amount;
	}
}
