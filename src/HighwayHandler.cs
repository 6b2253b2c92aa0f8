/*
 * Exposes the scene's HighwayHandler through Instance, which searches the scene on first access
 * and returns the cached reference after that. While the round is on, it looks to each side of the
 * player's car for a traffic car within nearMissDistance: each one passing beside is a near miss
 * (double for oncoming traffic) and plays one of the near-miss clips on this object's AudioSource.
 */
using UnityEngine;

public class HighwayHandler : MonoBehaviour {

	private static HighwayHandler _Instance;
	public LayerMask trafficCarsLayer;

	AudioSource nearMissAudio;
	public AudioClip[] nearMissClips;
	public float nearMissDistance = 2.5f;
	Collider[] passing = new Collider[2];

	public static HighwayHandler Instance{
	
		get{
		
			//Get the instance of the Script
			if(_Instance == null){
				_Instance = GameObject.FindObjectOfType<HighwayHandler>();
			}
			return _Instance;
		
		}
	}

	void Start()
	{
		nearMissAudio = GetComponent<AudioSource>();
	}

	void Update()
	{
		GameObject car = GameManager.I.playerObject;
		if(car == null || !GameManager.I.inGame)
		{
			return;
		}
		for(int side = 0; side < 2; side++)
		{
			RaycastHit hit;
			if(!Physics.Raycast(car.transform.position, side == 0 ? car.transform.right : -car.transform.right, out hit, nearMissDistance, trafficCarsLayer))
			{
				passing[side] = null;
			}
			else if(hit.collider != passing[side] && !hit.transform.root.GetComponent<TrafficCarController>().crashed)
			{
				passing[side] = hit.collider;
				HighwayManager.I.RegisterNearMiss(Vector3.Dot(hit.transform.forward, car.transform.forward) < 0);
				nearMissAudio.clip = nearMissClips[Random.Range(0, nearMissClips.Length)];
				nearMissAudio.Play();
			}
		}
	}
}
