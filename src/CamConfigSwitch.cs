/*
 * At Start, picks the NextCamPosition from the last active child and passes ChangeCamPosition
 * calls on to it.
 */
using UnityEngine;

public class CamConfigSwitch : MonoBehaviour {
	
	public NextCamPosition ncp;

	// Use this for initialization
	void Start () {
	
		foreach (Transform t in transform) {
			if(t.gameObject.activeInHierarchy){
				ncp = t.GetComponent<NextCamPosition>();
			}
		}
	}

	public void ChangeCamPosition()
	{
		ncp.ChangeCamPosition();
	}
}
