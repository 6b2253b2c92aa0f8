/*
 * Drives a highway traffic car straight ahead along the lane it was placed on, at a steady speed.
 * HighwayManager picks the lane (lineIndex) and turns the car to it. A collision with the player's
 * car marks it crashed: it stops driving until HighwayManager recycles it and clears the flag.
 */
using UnityEngine;

public class TrafficCarController : MonoBehaviour {

	public Transform CoM;
	public int lineIndex;
	public bool crashed;
	public float speed = 15f;

	void Update()
	{
		if(!crashed)
		{
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.transform.root.tag == "Player")
		{
			crashed = true;
		}
	}
}
