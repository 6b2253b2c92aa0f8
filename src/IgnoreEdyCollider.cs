/*
 * Marks a broken-off voxel fragment as a collider the vehicle physics should ignore.
 */
using UnityEngine;

public class IgnoreEdyCollider : MonoBehaviour {
}
