/*
 * Exposes the scene's HighwayHandler through Instance, which searches the scene on first access
 * and returns the cached reference after that.
 */
using UnityEngine;

public class HighwayHandler : MonoBehaviour {

	private static HighwayHandler _Instance;
	public LayerMask trafficCarsLayer;

	AudioSource nearMissAudio;
	public AudioClip[] nearMissClips;

	public static HighwayHandler Instance{
	
		get{
		
			//Get the instance of the Script
			if(_Instance == null){
				_Instance = GameObject.FindObjectOfType<HighwayHandler>();
			}
			return _Instance;
		
		}
	}

	public HighwayHandler()
	{


	}
}
