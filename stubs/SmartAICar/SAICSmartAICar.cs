/*
 * Stand-in for the AI driver package of the opponent cars (SAIC): holds the driver's settings and
 * state. It does not drive, which would need physics. Its navigator is the NavMeshAgent on its
 * object, added in Awake when the car has none.
 */
using UnityEngine;
using UnityEngine.AI;

public class SAICSmartAICar : MonoBehaviour {

	public int AIIndex;
	public bool canControl = true;
	public bool isTank;
	public bool brakeOnEnd;

	public bool useCircuit;
	public WaypointCircuit circuit;
	public Transform waypoint;
	public NavMeshAgent navigator;

	public Transform COM;
	public float engineTorque;
	public float antiRoll;

	public int crashValue;
	public int partValue;

	public Turret_CS tankTurret;

	void Awake () {
		if (navigator == null)
			navigator = GetComponent<NavMeshAgent>();
		if (navigator == null)
			navigator = gameObject.AddComponent<NavMeshAgent>();
	}

	public void SetTankTurret (Turret_CS turret) {
		tankTurret = turret;
	}
}
