/*
 * Turns this object every frame so that it faces the same way as the main camera and shares its up
 * direction.
 */
using UnityEngine;


public class Billboard : MonoBehaviour {

	private Camera m_camera;

	void Start()
	{
		m_camera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponentInChildren<Camera>();
	}

	void Update()
	{
		transform.LookAt (transform.position + m_camera.transform.rotation * Vector3.forward,
			m_camera.transform.rotation * Vector3.up);
	}
}
