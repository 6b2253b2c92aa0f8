/*
 * Turns the menu music source on or off from a prefixed MusicVolume pref, creating it as 1 on
 * first run so music starts enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VoxelEditorMenuHandler : MonoBehaviour {

	public AudioSource musicSource;

	// Use this for initialization
	void Start () {
		//PlayerPrefs check
		if (!PlayerPrefs.HasKey(PlayersList.Instance.getPrefsPrefix() + "MusicVolume")) {
            PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix() + "MusicVolume", 1);
            musicSource.enabled = true;
		} else {
            // Only a stored 0 mutes; any other value plays.
            if (PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "MusicVolume") == 0) {
				musicSource.enabled = false;
			} else {
				musicSource.enabled = true;
			}
		}
	}	
}
