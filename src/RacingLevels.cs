/*
 * RacingLevel groups a lap count, an int reward array and a float time value; RacingLevels holds
 * one with a time-trial flag.
 */
using UnityEngine;

[System.Serializable]
public class RacingLevel
{
    public int maxLaps;
    public int[] positionRewards;

    public float maxTime;
}

public class RacingLevels : MonoBehaviour
{
    public bool timeTrial;
    public RacingLevel levelSettings;
    
    void Start()
    {
    }

    void Update()
    {
    }
}
