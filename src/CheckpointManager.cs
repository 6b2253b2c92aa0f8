/*
 * Builds an ordered checkpoint list at startup and tracks how far the player has got through it.
 * Slot 0 is the spawner's starting position, and each child of LevelCheckpoints follows in
 * hierarchy order, with its mesh hidden.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour 
{
    public Transform LevelCheckpoints;
    public Transform[] checkpoints;
    public int totalCheckPoints;
    public int lastSpotPassedIndex;
    public string leaderboardID;
    public Material checkpointMat;
    public Material checkpointMatAlt;

    void Start () 
	{
        // One extra slot so index 0 can hold the start position ahead of the real checkpoints.
        checkpoints = new Transform[LevelCheckpoints.childCount+1];
        checkpoints[0] = SceneVehicleSpawner.Instance.startingPosition;
        int i = 1;
        foreach (Transform t in LevelCheckpoints)
        {
            checkpoints[i] = t.transform;
            checkpoints[i].gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
            i++;
        }
        // i ends one past the last filled slot, so subtracting 1 counts only the children, e.g. 3
        // children give 3.
        totalCheckPoints = (i-1);
        
        lastSpotPassedIndex = 0;
        
	}

    public void UpdateCheckpointIndex()
    {
        // Advances one step and clamps at totalCheckPoints, e.g. with 3 checkpoints the index
        // stays at 3 after the third pass.
        lastSpotPassedIndex++;
        if (lastSpotPassedIndex > totalCheckPoints)
        {
            lastSpotPassedIndex = totalCheckPoints;
        }
    }
}
