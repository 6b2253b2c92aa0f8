/*
 * A MonoBehaviour whose Start and Update are both empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class PlayerUpgrades : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
