/*
 * Marks the on-screen steering wheel control of the multiplayer HUD.
 */
using UnityEngine;

public class SteeringWheel : MonoBehaviour {
}
