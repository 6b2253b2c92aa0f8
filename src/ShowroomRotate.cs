/*
 * Spins this object around its own up axis at 20 degrees per second.
 */
using UnityEngine;

public class ShowroomRotate : MonoBehaviour {

	float rotateSpeed = 20.0f;

	void Update () {
		transform.RotateAround (transform.position, transform.up, Time.deltaTime * rotateSpeed);
	}

}
