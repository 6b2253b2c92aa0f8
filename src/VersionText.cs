/*
 * Writes v followed by the application version from player settings into this object's Text.
 */
using UnityEngine;

public class VersionText : MonoBehaviour {

	// Use this for initialization
	void Start () {

		UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
		 
		text.text = "v" + Application.version;

	}
}
