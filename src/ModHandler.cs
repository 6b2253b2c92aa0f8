/*
 * Holds inspector-tuned vehicle settings for a selected car and shows or hides a mod panel. The
 * panel methods only toggle the active state of the object passed in.
 */
using UnityEngine;

public class ModHandler : MonoBehaviour {
	public int selectedCarIndex;
	public float vehicleMass;

	[Header("Handling & behavior")]
	[Range(0.00f, 1.00f)] public float antiRoll = 0.20f;
	public float maxSteerAngle = 35f;

	[Header("Motor")]
	public float maxSpeedForward = 27.78f; //Ok for 100km/h
	public float maxDriveForce = 2000; //Power, Torque
	public float driveForceToMaxSlip = 1000; //Acceleration

	[Header("Brakes")]
	public float maxBrakeForce = 3000;
	public float brakeForceToMaxSlip = 1000;
	public float maxBrakeSlip = 2.0f;

	[Header("Driving aids")]
	[Range(0.00f, 1.00f)] public float tcRatio = 1.00f;
	[Range(0.00f, 1.00f)] public float absRatio = 1.00f;
	[Range(0.00f, 1.00f)] public float espRatio = 0.50f;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void OpenModPanel(GameObject g){
		g.SetActive (true);
	}

	public void CloseModPanel(GameObject g){
		g.SetActive (false);
	}
}
