/*
 * Stand-in for the vehicle physics package (EVP): the chase camera. Each LateUpdate it places
 * itself behind and above the target by the smooth-follow distance and height and looks at the
 * target, raised by viewHeightRatio of the height.
 */
using System;
using UnityEngine;

namespace EVP
{
	[Serializable]
	public class CameraSmoothFollowSettings
	{
		public float distance = 10f;
		public float height = 5f;
		public float viewHeightRatio = 0.5f;
		public bool followVelocity = true;
		public float velocityDamping = 5f;
	}

	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public CameraSmoothFollowSettings smoothFollowSettings = new CameraSmoothFollowSettings();

		void LateUpdate()
		{
			if (target == null)
				return;

			transform.position = target.position - target.forward * smoothFollowSettings.distance + Vector3.up * smoothFollowSettings.height;
			transform.LookAt(target.position + Vector3.up * (smoothFollowSettings.height * smoothFollowSettings.viewHeightRatio));
		}
	}
}
