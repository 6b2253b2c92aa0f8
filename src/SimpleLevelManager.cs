/*
 * Holds the scene's level objects. SimulatorManager activates the chosen one by name.
 */
using UnityEngine;

public class SimpleLevelManager : ALRORIOSingleton<SimpleLevelManager> {

	public GameObject[] levels;
}
