/*
 * Each LateUpdate turns this object to face cam, and does nothing while cam is unset.
 */
using UnityEngine;

public class AINameTag : MonoBehaviour {

	public Transform cam;

	// Use this for initialization
	void Start () {
	
	}

	void LateUpdate()
	{
		if(!cam)
			return;

		transform.LookAt (cam);

	}
}
