/*
 * Hides itself at Start; Clear deletes every PlayerPrefs key, including coins, upgrades and
 * achievements.
 */
using UnityEngine;

public class ClearData : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive (false);
	}

	public void Clear () {
		PlayerPrefs.DeleteAll();
	}
}
