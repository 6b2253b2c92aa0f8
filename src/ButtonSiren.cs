/*
 * Sends Horn to the object tagged Player, finding it on the first press and caching it; a missing
 * receiver raises no error.
 */
using UnityEngine;

public class ButtonSiren : MonoBehaviour {

	//Add this script to the HUD's horn button.  This script sends a Horn message to the player's car.
	GameObject playerCar;


	public void Horn()
	{

		if(!playerCar){
			playerCar = GameObject.FindGameObjectWithTag("Player");

			playerCar.SendMessage("Horn", SendMessageOptions.DontRequireReceiver);
		}else{

			playerCar.SendMessage("Horn", SendMessageOptions.DontRequireReceiver);
		}


	
	}
}
