/*
 * Stand-in for the mobile first-person controller kit (FP_*): the character controller, holding
 * the input it reads. It moves nothing.
 */
using UnityEngine;

public class FP_Controller : MonoBehaviour {

	public FP_Input playerInput;
}
