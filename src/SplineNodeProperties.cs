/*
 * Holds two values set per node in the Inspector: BreakTime and Name.
 */
using UnityEngine;

public class SplineNodeProperties : MonoBehaviour {

    public float BreakTime;
    public string Name;

}
