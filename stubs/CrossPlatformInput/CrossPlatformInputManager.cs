/*
 * Stand-in for the cross-platform input package: the virtual axes are the input manager's axes.
 */
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name)
		{
			return Input.GetAxis(name);
		}

		public static float GetAxisRaw(string name)
		{
			return Input.GetAxisRaw(name);
		}
	}
}
