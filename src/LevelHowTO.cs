/*
 * Singleton holding references to the level thumbnail and how-to objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelHowTO : ALRORIOSingleton<LevelHowTO> {

	public GameObject levelThumb;
	public GameObject howTo;

	public void GetLevelsData () {
	}
}
