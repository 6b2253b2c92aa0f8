/*
 * DoSuperBoost forwards a boost request to the player's PlayerHandler and HoverController,
 * whichever are present and both if both are. It does nothing outside a running game.
 */
using UnityEngine;
using EVP;

public class NitroUp : MonoBehaviour {
	
	public float fov;
	public float fovCache;
	public Camera mainCamera;
	public float speed = 100.0f;
	
	void Start () {

	}
	
	public void DoSuperBoost()
	{
		//Player cars
		if(GameManager.I.inGame)
		{
			if (GameManager.I.playerObject.GetComponent<PlayerHandler>() != null)
                {GameManager.I.playerObject.GetComponent<PlayerHandler>().DoSuperBoost();}

			if (GameManager.I.playerObject.GetComponent<HoverController>() != null)
			{
				GameManager.I.playerObject.GetComponent<HoverController>().DoSuperBoost();
			}
		}
	}
}
