/*
 * The gameplay scene's central object: the mode managers sit on its GameObject and receive the
 * messages sent to it. Awake reads the level chosen in the menu, keeps that level of
 * SimpleLevelManager active and deactivates the others. SimpleLevelManager must wake first.
 */
using UnityEngine;

public class SimulatorManager : ALRORIOSingleton<SimulatorManager> {

	public string currentLevelName;
	public GameObject currentActiveLevel;

	protected override void Awake () {
		base.Awake ();

		this.currentLevelName = PlayerPrefs.GetString (PlayersList.Instance.getPrefsPrefix () + "SelectedLevelGameObjectName");

		foreach (GameObject level in SimpleLevelManager.I.levels) {
			if (level.name == this.currentLevelName) {
				this.currentActiveLevel = level;
				level.SetActive (true);
			} else {
				level.SetActive (false);
			}
		}
	}
}
