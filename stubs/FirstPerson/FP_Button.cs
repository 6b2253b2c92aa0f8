/*
 * Stand-in for the mobile first-person controller kit (FP_*): the on-screen button, a slot
 * the game's input set refers to.
 */
using UnityEngine;

public class FP_Button : MonoBehaviour {
}
