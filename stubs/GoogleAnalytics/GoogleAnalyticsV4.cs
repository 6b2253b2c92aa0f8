/*
 * Stand-in for the analytics service's plugin: each hit is written to the log instead of being
 * sent.
 */
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {

	public void LogScreen (string title) {
		Debug.Log("Analytics screen: " + title);
	}

	public void LogTiming (TimingHitBuilder builder) {
		Debug.Log("Analytics timing: " + builder.GetTimingName() + " " + builder.GetTimingInterval());
	}
}
