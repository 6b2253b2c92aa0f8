/*
 * Toggles a lock-on button that switches turret seeking on and off, tinting the button's normal
 * color to show the state and passing the flag to the turret when one is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TankLockTarget : MonoBehaviour {
	// Used in Tank Gamemode as firing type option
	public Turret_CS tcs;
	public Color lockOffColor;
	public Color lockOnColor;
	private ColorBlock buttonColors;
	public bool canSeek = true;
	void Start () {
		
		canSeek = true;
		string isDemo = "No";
		// The turret is only looked up by tag in the special mode, three seconds after start;
		// otherwise tcs keeps its inspector value.
		if (PlayerPrefs.HasKey (PlayersList.Instance.getPrefsPrefix () + "isSpecial")) {
			isDemo = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix () + "isSpecial");
		}
		if (isDemo == "Yes") {
			StartCoroutine (AssignPlayerDataDelayed ());
		}

		// ColorBlock is a struct, so the edited copy must be written back to the button for the
		// new color to show.
		buttonColors = gameObject.GetComponent<Button> ().colors;
		buttonColors.normalColor = lockOffColor;
		gameObject.GetComponent<Button> ().colors = buttonColors;
	}

	IEnumerator AssignPlayerDataDelayed () {
		yield return new WaitForSeconds (3);
		tcs = GameObject.FindGameObjectWithTag ("Turret").GetComponent<Turret_CS> ();
	}
	
	public void LockToggleOnClick() {
		if (canSeek) {
			canSeek = false;
			buttonColors.normalColor = lockOnColor;
			gameObject.GetComponent<Button> ().colors = buttonColors;
		} else {
			canSeek = true;
			buttonColors.normalColor = lockOffColor;
			gameObject.GetComponent<Button> ().colors = buttonColors;
		}
		if (tcs != null) {
			tcs.SetCanSeek (canSeek);
		}
	}

}
