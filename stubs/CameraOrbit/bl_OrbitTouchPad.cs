/*
 * Stand-in for the orbit camera package (bl_*): the touch pad that turns the orbit camera. It
 * reads no touches.
 */
using UnityEngine;

public class bl_OrbitTouchPad : MonoBehaviour {
}
