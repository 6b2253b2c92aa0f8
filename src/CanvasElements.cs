/*
 * An empty component whose only member is a constructor with no body.
 */
using UnityEngine;

public class CanvasElements : MonoBehaviour {

	public CanvasElements()
	{
	}
}
