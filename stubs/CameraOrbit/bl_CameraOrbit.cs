/*
 * Stand-in for the orbit camera package (bl_*): the orbit camera. Each LateUpdate it keeps its
 * rotation and steps back from Target along its view direction by Distance (clamped to
 * DistanceClamp), so Target stays in the middle of the view. It takes no orbit input.
 */
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour {

	public Transform Target;
	public float Distance = 10f;
	public Vector2 DistanceClamp = new Vector2(1f, 50f);

	void LateUpdate () {
		if (Target == null)
			return;

		transform.position = Target.position - transform.forward * Mathf.Clamp(Distance, DistanceClamp.x, DistanceClamp.y);
	}
}
