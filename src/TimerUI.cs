/*
 * Shows TimeManager's formatted time on the first Text found on this object or its children, once
 * at Start and then every second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimerUI : MonoBehaviour {
	private Text timeLabel;
	public const string format = "{0:00}:{1:00}";
	
	
	// Use this for initialization
	void Start () 
	{
		timeLabel = gameObject.GetComponentInChildren<Text>();
		timeLabel.text = "Time: " + TimeManager.I.GetFormatedTime();
		// The first repeat comes after one second because Start has already set the text.
		InvokeRepeating("UpdateUI",1f,1f);
	
	}
	
	void LateUpdate () 
	{
		
	}
	void UpdateUI()
	{
		timeLabel.text = "Time: " + TimeManager.I.GetFormatedTime();
	}
	
	IEnumerator SlowUpdate()
	{
		while (true)
		{
			yield return new WaitForSeconds(.05f); 
		}
	}
	
}
