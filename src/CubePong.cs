/*
 * Swings the object along world z around its start point as delta·sin(time·speed); the defaults
 * give ±1.5 units every π seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubePong : MonoBehaviour {

	public float distanceSpan = 0f;
	private Vector3 startPos;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	public float delta  = 1.5f;
	public float speed = 2;
	// Update is called once per frame
	void Update () {
		Vector3 v = startPos;
		v.z += delta * Mathf.Sin (Time.time * speed);
		transform.position = v;
	}
}
