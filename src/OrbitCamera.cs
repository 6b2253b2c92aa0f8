/*
 * Circles the camera around a target: each LateUpdate it turns xSpeed degrees per second about
 * the target, at the given distance and at the pitch the camera had when it started. Used for the
 * showroom and for the cinematic shots at the start and end of a round; with no target it stays
 * put.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour {

	public Transform target;
	public float distance = 10f;
	public float xSpeed = 10f;

	private float x;
	private float y;

	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	}

	void LateUpdate()
	{
		if(target)
		{
			x += xSpeed * Time.deltaTime;
			Quaternion rotation = Quaternion.Euler(y, x, 0f);
			transform.rotation = rotation;
			transform.position = rotation * new Vector3(0f, 0f, -distance) + target.position;
		}
	}
}
