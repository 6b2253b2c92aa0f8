/*
 * Level intro screen. Start mutes every AudioSource without a Soundtracks component and, if
 * VoxelFpsManager exists, shows its level message. ResetTime turns those sources back on and
 * restores GameManager's time scale. It then starts play, or calls StartDelayed when RacingManager
 * has a positive start delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHowToStart : MonoBehaviour {

	public GameObject levelThumb;
	public GameObject howTo;
	Text lvlMsg;

	// Use this for initialization
	void Start () {
		// FindObjectsOfType finds only active objects, so sources activated later are not muted.
		AudioSource[] sounds = FindObjectsOfType<AudioSource>();
		foreach (AudioSource sound in sounds) {
			if (sound.GetComponent<Soundtracks>() == null) {
				sound.enabled = false;
			}
		}
		if (VoxelFpsManager.Instance != null) {
			lvlMsg = howTo.GetComponent<Text>();
			lvlMsg.text = VoxelFpsManager.Instance.levelMessage;
		}
	}

	public void ResetTime () {

		AudioSource[] sounds = FindObjectsOfType<AudioSource>();
		foreach (AudioSource sound in sounds) {
			if (sound.GetComponent<Soundtracks>() == null) {
				sound.enabled = true;
			}
		}
		Time.timeScale = GameManager.I.globalTimeScale;
		if (!RacingManager.Instance)
			GameManager.I.inGame = true;
		else {
			if (RacingManager.Instance.racingStartDelay > 0f) {
				GameManager.I.StartDelayed ();
			}
			else {
				GameManager.I.inGame = true;
			}
		}
	}
}
