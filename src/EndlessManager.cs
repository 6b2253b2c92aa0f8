/*
 * Holds the endless arena's pickup, which ShowPath points the way to.
 */
using UnityEngine;

public class EndlessManager : MonoBehaviour {

	public GameObject pickupObject;
}
