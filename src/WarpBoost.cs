/*
 * Holds references to a warp particle object and a camera; Start and Update do nothing.
 */
using UnityEngine;
using EVP;

public class WarpBoost : MonoBehaviour {

  public GameObject warpParticle;
  public Camera mainCam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
