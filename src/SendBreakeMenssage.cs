using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////////
//This script goes on the fire trigger (the small engine fire) as a recievable message from
//the collision of the bullets and the bullet-collider script.
/////////////////////////////////////////////////////////////////////////////////////////

public class SendBreakeMenssage : MonoBehaviour {

	#region RequiredComponents
	public Helicopter helicopterScript;
	public AudioSource audSource;
	#endregion

	void OnTriggerEnter ( Collider col  )
	{
		//Send bullet hit message to the helicopter script
		helicopterScript.Breaked ();

		//Play the fire sound effect
		if (!audSource.isPlaying) {
			audSource.Play ();
		}
	}
}
