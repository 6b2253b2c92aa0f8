/*
 * Holds a level's inspector data: a message and per-wave opponent limits and spawn delays.
 */
using UnityEngine;

public class LevelOpponents : MonoBehaviour {

	[Header("Approx 100 chars")]
	public string levelMessage;
	[System.Serializable]
	public class WaveSettings
	{
		public int maxOpponents = 3;
		public float maxSpawnDelay = 10f;
	}
	public WaveSettings[] waveSettings;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
