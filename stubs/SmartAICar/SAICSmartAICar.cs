/*
 * Stand-in for the AI driver package of the opponent cars (SAIC): holds the driver's settings and
 * state. It does not drive, which would need physics. Its navigator is the car's NavMeshAgent.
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

	public void SetTankTurret (Turret_CS turret) {
		tankTurret = turret;
	}
}
