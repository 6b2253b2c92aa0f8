/*
 * Keeps one clone per coin prefab and recycles the clones ahead of the player. Start finds the
 * player by its tag unless one is set, then Initializing clones each prefab under this object and
 * places it at a random spawn line's x, 100 to 4999 units ahead in z. Every frame, a clone that
 * is too far from the player or more than 20 units behind is moved to a fresh spot ahead and
 * reactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinsPooling : MonoBehaviour {

	private static CoinsPooling _Instance;
	public Transform player;

	public Transform[] trafficCarsSpawnLines;

	public int poolableCount = 5;

	public GameObject[] coins;

	public List<GameObject> pooledObjects = new List<GameObject>();


	public float distance = 5000f;

	/// <summary>
	/// Finds the scene's instance on first access and reuses it afterwards.
	/// </summary>
	public static  CoinsPooling Instance{

		get{
			//Get the instance of the Script
			if(_Instance == null){
				_Instance = GameObject.FindObjectOfType<CoinsPooling>();
			}
			return _Instance;

		}
	}

	// Use this for initialization
	void Start () {
		if(!player)
			player = GameObject.FindGameObjectWithTag("Player").transform;
		Initializing();
	}


	public void Initializing(){
	
		//For each of the coins type
		for(int i = 0; i < coins.Length; i++){
			
			//Create a clone object
			GameObject newClone = Instantiate(coins[i]);
			
			//Make it a child of the coin holder
			newClone.transform.parent = transform;
			
			//Return it to the original local position
			newClone.transform.localPosition = Vector3.zero;
			
			//Set it relative to the player but spawn ahead
			newClone.transform.position = new Vector3(trafficCarsSpawnLines[Random.Range(0, trafficCarsSpawnLines.Length)].position.x, newClone.transform.position.y, player.position.z + Random.Range(100, 5000));
			
			//Add our clone to the list
			pooledObjects.Add(newClone);
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		//Call the method
		AnimateObjects ();
	}
	
	void AnimateObjects(){
	
		//for every object in the coins array
		for(int i = 0; i < coins.Length; i++){
		
			//Measure the distance to the player objecvt
			float newDist = Vector3.Distance(player.position, pooledObjects[i].transform.position);
			
			
			// Distance is measured in 3D. For example, with distance set to 50, a clone 30 units
			// behind fails this test but meets the next one, since 30 > 20.
			if(newDist > distance){
			
				//We want the clone to pop back up at some other random position relative to the players position
				pooledObjects[i].transform.position = new Vector3(trafficCarsSpawnLines[Random.Range(0, trafficCarsSpawnLines.Length)].position.x, pooledObjects[i].transform.position.y, player.position.z  + Random.Range(100, 5000));

				//Make it active
				pooledObjects[i].SetActive(true);
				
			}else if(player.position.z - pooledObjects[i].transform.position.z > 20f){

				// Same re-placement as above; SetActive(true) below brings back a clone that had
				// been switched off.
				pooledObjects[i].transform.position = new Vector3(trafficCarsSpawnLines[Random.Range(0, trafficCarsSpawnLines.Length)].position.x, pooledObjects[i].transform.position.y, player.position.z  + Random.Range(100, 5000));
				
				//Make it active
				pooledObjects[i].SetActive(true);
			}
		}
		
	}
	
}
