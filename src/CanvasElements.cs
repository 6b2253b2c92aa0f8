/*
 * An empty component.
 */
using UnityEngine;

public class CanvasElements : MonoBehaviour {
}
