/*
 * Follows a target smoothly from a set view: the camera aims for a point distance away from the
 * target, seen at angleX (pitch) and angleY (yaw), eases towards it and turns to look at the
 * target. It may lag at most maxDriftRange behind that point. ChangeTarget lifts that limit until
 * the camera has caught up, so switching to a distant target glides instead of jumping.
 */
using UnityEngine;

public class SmootherFollow : MonoBehaviour {

	public Transform target;
	public float distance = 5f;
	public float maxDriftRange = 1f;
	public float angleX = 20f;
	public float angleY;
	public float smoothing = 3f;

	private bool changingTarget;

	public void ChangeTarget()
	{
		changingTarget = true;
	}

	void LateUpdate()
	{
		if(!target)
		{
			return;
		}

		Vector3 wanted = target.position + Quaternion.Euler(angleX, angleY, 0f) * new Vector3(0f, 0f, -distance);
		Vector3 pos = Vector3.MoveTowards(transform.position, wanted, Vector3.Distance(transform.position, wanted) * Mathf.Clamp01(smoothing * Time.deltaTime));
		float drift = Vector3.Distance(pos, wanted);
		if(changingTarget)
		{
			if(drift <= maxDriftRange)
			{
				changingTarget = false;
			}
		}
		else if(drift > maxDriftRange)
		{
			pos = wanted + (pos - wanted) * (maxDriftRange / drift);
		}
		transform.position = pos;

		Vector3 look = target.position - pos;
		if(look.sqrMagnitude > 0f)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), Mathf.Clamp01(smoothing * Time.deltaTime));
		}
	}
}
