/*
 * Each frame writes HighwayManager's distance, truncated and padded to four digits (37.8 gives
 * 0037m), into a label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighwayUI : MonoBehaviour
{

	public Text speedLabel;

	void Start () {
	
	}

	void Update () {
		speedLabel.text = "Distance: " + ((int)HighwayManager.I.distancePassed).ToString("0000") + "m";
		
	}
}
