/*
 * Shows the shoot and lock buttons and hides both nitro controls when gameModeIndex is 3, and the
 * reverse otherwise.
 */
using UnityEngine;

public class TankUISetup : MonoBehaviour {

	// Toggles appropriate UI for Tank Mode

	public GameObject nitroUI;
	public GameObject shootUI;
	public GameObject nitroUpUI;
	public GameObject lockUI;

	// Use this for initialization
	void Start () {
		
		// Both children must exist under these names, or reading gameObject throws before any UI
		// is toggled.
		nitroUpUI = transform.FindChild ("NitroUP").gameObject;
		lockUI = transform.FindChild ("LockTarget").gameObject;

		if (GameManager.I.gameModeIndex == 3) {
			nitroUI.SetActive (false);
			shootUI.SetActive (true);
			nitroUpUI.SetActive (false);
			lockUI.SetActive (true);
		} else {
			nitroUI.SetActive (true);
			shootUI.SetActive (false);
			nitroUpUI.SetActive (true);
			lockUI.SetActive (false);
		}

	}
}
