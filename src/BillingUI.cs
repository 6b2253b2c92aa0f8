/*
 * A component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class BillingUI : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
