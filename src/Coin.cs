/*
 * Marks the coin inside a pickup. collided is cleared when the pickup is collected.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public bool collided;
}
