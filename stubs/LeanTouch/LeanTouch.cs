/*
 * Stand-in for the touch input package (Lean): one finger driven by the mouse's left button.
 * Pressing the button raises OnFingerDown; releasing it raises OnFingerUp, and also OnFingerTap
 * when the press was shorter than TapTime seconds and the pointer moved less than TapDistance
 * pixels.
 */
using System;
using UnityEngine;

namespace Lean
{
	public class LeanTouch : MonoBehaviour
	{
		public static event Action<LeanFinger> OnFingerDown;
		public static event Action<LeanFinger> OnFingerUp;
		public static event Action<LeanFinger> OnFingerTap;

		const float TapTime = 0.2f;
		const float TapDistance = 10f;

		LeanFinger finger;
		Vector2 startPosition;
		float startTime;

		void Update()
		{
			if (Input.GetMouseButtonDown(0) && finger == null)
			{
				finger = new LeanFinger();
				finger.Index = 0;
				finger.ScreenPosition = Input.mousePosition;
				startPosition = finger.ScreenPosition;
				startTime = Time.time;
				if (OnFingerDown != null)
					OnFingerDown(finger);
			}

			if (finger == null)
				return;

			finger.ScreenPosition = Input.mousePosition;

			if (!Input.GetMouseButton(0))
			{
				LeanFinger released = finger;
				finger = null;
				if (OnFingerUp != null)
					OnFingerUp(released);
				if (Time.time - startTime < TapTime && Vector2.Distance(startPosition, released.ScreenPosition) < TapDistance && OnFingerTap != null)
					OnFingerTap(released);
			}
		}
	}
}
