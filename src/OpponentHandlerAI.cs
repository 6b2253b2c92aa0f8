/*
 * Steers an AI opponent through the active level's checkpoints. After a short delay it targets
 * checkpoint 1, and each SetNextWaypoint call moves the target one index on, stopping at the last
 * one. Entering a parking spot makes the car brake and reports its name and the current timer to
 * the level object.
 */
using UnityEngine;
using System.Collections;

public class OpponentHandlerAI : MonoBehaviour {

	// public variables
	public Transform nextCheckpoint;

	// private integers
	int maxCheckpoints;
	/// <summary>
	/// Starts at 1 rather than 0, so the first target is the second entry in the checkpoint list.
	/// </summary>
	int startingCheckpointIndex = 1;

	// local method calls
	void Start () {
		StartCoroutine (AssignFirstCheckpoint ());
	}

	IEnumerator AssignFirstCheckpoint () {
		yield return new WaitForSeconds (0.3f);

		nextCheckpoint = SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager> ().
											checkpoints [startingCheckpointIndex].transform;
		// This is the last valid index, not a count. For example, 6 checkpoints give 5.
		maxCheckpoints = SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager> ().totalCheckPoints - 1;
	}

	// events
	public void SetNextWaypoint (string waypointName) {
		// The index never passes the last checkpoint. With maxCheckpoints 5, a call at index 5
		// keeps the target on checkpoint 5.
		if (startingCheckpointIndex >= maxCheckpoints) {
			startingCheckpointIndex = maxCheckpoints;
		} else {
			startingCheckpointIndex++;
		}
		nextCheckpoint = SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager> ().
												checkpoints [startingCheckpointIndex].transform;
	}

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "ParkingSpot") {
			gameObject.GetComponent<SAICSmartAICar> ().brakeOnEnd = true;
			// SendMessage reaches any component on the level object with these method names, such
			// as PositionManager's, and does not fail when none exists.
			SimulatorManager.I.currentActiveLevel.SendMessage ("UpdatePositionName", 
				gameObject.name, SendMessageOptions.DontRequireReceiver);
			SimulatorManager.I.currentActiveLevel.SendMessage ("UpdatePositionTime", 
				TimeManager.I.timer, SendMessageOptions.DontRequireReceiver);
		}
	}
}
