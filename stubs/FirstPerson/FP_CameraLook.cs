/*
 * Stand-in for the mobile first-person controller kit (FP_*): the camera look with its
 * sensitivity and head-bob settings. It turns nothing.
 */
using UnityEngine;

public class FP_CameraLook : MonoBehaviour {

	[System.Serializable]
	public class HeadBob {
		public float BobFrequency = 1.5f;
	}

	public float LookSensitivity = 2f;
	public HeadBob headBob = new HeadBob();
}
