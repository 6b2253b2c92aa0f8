/*
 * On Start shows TimeManager's timer rounded to whole seconds, so 12.6 becomes "13 sec".
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTime : MonoBehaviour {

	private Text label;

	// Use this for initialization
	void Start () {
		
		if (!label) {
			label = GetComponent<Text>();
		}

		label.text = TimeManager.I.timer.ToString("N0") + " sec";
	}

}
