/*
 * Caches its Text component on Start; nothing is written to the label here.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayScore : MonoBehaviour {

	private Text label;
	
	// Use this for initialization
	void Start () {
		if (!label) {
			label = GetComponent<Text>();
		}
	}
}
