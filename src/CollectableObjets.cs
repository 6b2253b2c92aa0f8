/*
 * Sorts this object's direct children into pickup lists by exact name and tags each kind. Then,
 * every 0.04 seconds, it shows, hides and spins the pickups by their distance to the player.
 * collectableRenderers is filled in the same order as collectableObjects, so index i in one
 * matches index i in the other. Out of range, only the renderer is switched off; the object itself
 * stays active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectableObjets : MonoBehaviour {

	Transform player;
	float distance;

	public string batteryName = "Battery Name";
	public string twentyFiveDollarsName = "25 Coins Name";
	public string fiftyDollarsName = "50 Coins Name";
	public string hundredDollarsName = "100 Coins Name";
	public string fiveHundredDollarsName = "500 Coins Name";

	public List<Transform> collectableObjects = new List<Transform>();
	public List<MeshRenderer> collectableRenderers = new List<MeshRenderer>();

	public List<Transform> batteries = new List<Transform>();
	public List<Transform> fiftyDollars = new List<Transform>();
	public List<Transform> twentyFiveDollars = new List<Transform>();
	public List<Transform> hundredDollars = new List<Transform>();
	public List<Transform> fiveHundredDollars = new List<Transform>();

	public float objectRotateSpeed = 100f; 

	// Use this for initialization
	void Start () {
	
		InitializeObjects ();

		StartCoroutine (AnimateObjects ());
	}

	void InitializeObjects(){

		foreach(Transform t in transform){
		
			collectableObjects.Add(t);
		}

		foreach(Transform t in collectableObjects){

			if(t.name == batteryName)
			{
				batteries.Add(t);
				// Each of these tags must exist in the project's tag list, because Unity rejects
				// an undefined tag.
				t.tag = "Battery";
			}

		}

		foreach(Transform t in collectableObjects){
			
			if(t.name == twentyFiveDollarsName)
			{
				twentyFiveDollars.Add(t);
				t.tag = "TwentyFiveCoins";
			}
			
		}

		foreach(Transform t in collectableObjects){
			
			if(t.name == fiftyDollarsName)
			{
				fiftyDollars.Add(t);
				t.tag = "FiftyCoins";
			}
			
		}

		foreach(Transform t in collectableObjects){
			
			if(t.name == hundredDollarsName)
			{
				hundredDollars.Add(t);
				t.tag = "HundredCoins";
			}
			
		}

		foreach(Transform t in collectableObjects){
			
			if(t.name == fiveHundredDollarsName)
			{
				fiveHundredDollars.Add(t);
				t.tag = "FiveHundredCoins";
			}
			
		}

		foreach(Transform t in collectableObjects){

		// Searches the child and its descendants, keeping this list aligned with
		// collectableObjects by index.
		collectableRenderers.Add(t.GetComponentInChildren<MeshRenderer>());

		}
	}
	
	// Update is called once per frame
	void Update () {
	

	}

	IEnumerator AnimateObjects(){

		while(true){
		
			yield return new WaitForSeconds (0.04f);

			if(!player){
				// The player is looked up lazily, after the first wait, and again if it has been
				// destroyed.
				player = GameObject.FindGameObjectWithTag("Player").transform;

			}

			//for every object in the collectable objects list
			for(int i = 0; i < collectableObjects.Count; i++){
				
				if(collectableObjects[i].gameObject.activeSelf){

					distance = Vector3.Distance(collectableObjects[i].transform.position, player.position);
					
					if(distance < 50f){
						
						if(!collectableRenderers[i].enabled)
							collectableRenderers[i].enabled = true;
						
						// Pickups spin only within 30 units; between 30 and 50 they are visible
						// but still. The turn per tick uses the last frame's deltaTime, for
						// example 100 * 0.016 = 1.6 degrees every 0.04 s.
						if(distance < 30f){
							//Rotate only if the object is active
								collectableObjects[i].GetChild(0).transform.Rotate(Vector3.up * objectRotateSpeed * Time.deltaTime);
																						
						}
						
					}else{
						
						if(collectableObjects[i].gameObject.activeSelf && collectableRenderers[i].enabled)
						
							collectableRenderers[i].enabled = false;			
					}

				}
			
			}
		}

	}
	
	
}
