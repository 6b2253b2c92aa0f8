/*
 * Records finishers in order. Each call writes the given name or time into the first slot of names
 * or times that still holds its empty marker, so arrival order matches slot order. Names other
 * than "Player" also increase opponentsFinished.
 */
using UnityEngine;

public class PositionManager : MonoBehaviour {

	// string vectors
	public string[] names;
	public string[] times;

	public const string format = "{0:00}:{1:00}";

	// status integer
	public int opponentsFinished;
	public int totalRacers;

	// update bools
	private bool updateTimeOnce = true;
	private bool updateNameOnce = true;

	void Start () {
		
	}

	public void UpdatePositionName (string name) {
		if (name != "Player") {
			opponentsFinished++;
		}

		// The once-flag lets only the first "NaN" slot be filled. It is reset after the loop so
		// the next call can fill the next free slot.
		int i = 0;
		foreach (string s in names) {
			if (s.ToString () == "NaN" && updateNameOnce) {
				names [i] = name;
				updateNameOnce = false;
			}
			i++;
		}
		updateNameOnce = true;
	}

	public void UpdatePositionTime (float time) {
		var minutes = Mathf.FloorToInt(time / 60F);
		// For example, 125.7 seconds gives minutes 2 and seconds 5, stored as "02:05".
		var seconds = Mathf.FloorToInt(time - minutes * 60);

		int i = 0;
		foreach (string s in times) {
			// Slots still reading "00:00" count as empty, and only the first one is written on
			// each call.
			if (s == "00:00" && updateTimeOnce) {
				times [i] = string.Format (format, minutes, seconds);
				updateTimeOnce = false;
			}
			i++;
		}
		updateTimeOnce = true;
	}
}
