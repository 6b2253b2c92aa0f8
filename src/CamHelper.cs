/*
 * A camera preset kept on a camera target: the SmootherFollow view (distance, drift range and
 * angles) that TuningHandler blends to when the target is picked.
 */
using UnityEngine;

public class CamHelper : MonoBehaviour {

	public float distance = 5f;
	public float maxDriftRange = 1f;
	public float angleX = 20f;
	public float angleY;
}
