/*
 * Hides this object when it receives an OnClick message.
 */
using UnityEngine;

public class ButtonSkip : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnClick(){

		gameObject.SetActive(false);
	}
}
