/*
 * The gameplay scene's menus and shared sound clips. PauseGame toggles the pause: time stops and
 * TimeManager stops counting, and resuming restores GameManager's globalTimeScale.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuHandlerGameplay : MonoBehaviour {

	private static MenuHandlerGameplay _Instance;

	public static MenuHandlerGameplay Instance {
		get {
			if(_Instance == null){
				_Instance = FindObjectOfType<MenuHandlerGameplay> ();
			}
			return _Instance;
		}
	}

	[Header("Menus")]
	public GameObject gameplayCanvas;
	public GameObject gameoverCanvas;
	public GameObject lostPointsLabel;

	[Header("Cross Promos")]
	public List<JSON_CrossPromo> CrossPromos = new List<JSON_CrossPromo> ();

	[Header("Sound Effects")]
	public AudioClip blastSFX;
	public AudioClip coinsSFX;
	public AudioClip batterySFX;

	public void EnableMenu (GameObject menu) {
		menu.SetActive (true);
	}

	public void DisableMenu (GameObject menu) {
		menu.SetActive (false);
	}

	public void PauseGame () {
		bool pause = !TimeManager.I.isGamePaused;
		TimeManager.I.isGamePaused = pause;

		if (pause) {
			Time.timeScale = 0f;
		} else {
			Time.timeScale = GameManager.I.globalTimeScale;
		}
	}
}
