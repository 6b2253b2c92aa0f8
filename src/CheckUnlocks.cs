/*
 * Holds popup state; once started, ShowPopup waits 0.1 seconds, sets shownOnce and deactivates
 * this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CheckUnlocks : MonoBehaviour {
	public bool shownOnce = false;
	public int currentBest = 0;
	public int unlockedCarIndex = 0;

	// Use this for initialization
	void Start () {
	}

	IEnumerator ShowPopup () {
		yield return new WaitForSeconds (0.1f);
		shownOnce = true;
		gameObject.SetActive (false);
	}

}
