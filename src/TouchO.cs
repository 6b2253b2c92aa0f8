/*
 * Both Unity callbacks are empty, so this component has no behaviour.
 */
using UnityEngine;

public class TouchO : MonoBehaviour {
  

	void Start() {
		
	}
	
	
	void Update() {
	}
}
