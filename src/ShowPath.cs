/*
 * Draws a line along the navigation mesh path from this object to the endless mode pickup. It does
 * so half a second after Start and again on each RedoPath call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ShowPath : MonoBehaviour {

	public LineRenderer line;
	public Transform target;

	public NavMeshAgent agent;
	
	void Start()
	{
		target = SimulatorManager.I.GetComponent<EndlessManager>().pickupObject.transform;
		StartCoroutine(GetPath());
	}
	IEnumerator GetPath()
	{
		yield return new WaitForSeconds(0.5f);
		line.enabled = true;
		agent.enabled = true;

		line.SetPosition(0, transform.position);   
		
		agent.SetDestination(target.position);
		
		//Period to get the path get ready
		yield return new WaitForEndOfFrame();
		
		DrawPath(agent.path);
	}
	
	void DrawPath(NavMeshPath path)
	{
		if (path.corners.Length < 2) //if the path has 1 or no corners, there is no need
			return;

		line.SetVertexCount(path.corners.Length); //set the array of positions to the amount of corners
		
		// Vertex 0 already holds this object's position, so the loop starts at 1: four corners
		// give vertices 0 to 3, with corners 1 to 3 copied.
		for (int i = 1; i < path.corners.Length; i++) {  
			line.SetPosition(i, path.corners[i]); //go through each corner and set that to the line renderer's position
			
		}
	}
	
	public void RedoPath()
	{
		StartCoroutine(GetPath());
	}
}
