/*
 * Stand-in for the touch input package (Lean): a finger on the screen, with its position in pixels.
 */
using UnityEngine;

namespace Lean
{
	public class LeanFinger
	{
		public int Index;
		public Vector2 ScreenPosition;

		public Ray GetRay(Camera camera)
		{
			return camera.ScreenPointToRay(ScreenPosition);
		}
	}
}
