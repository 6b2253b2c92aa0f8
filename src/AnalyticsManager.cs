/*
 * Forwards named gameplay and menu events to Google Analytics as screen views, plus timing hits,
 * through three private helpers. Each helper skips the call when disable is set or no analytics
 * component is assigned, and logs any thrown exception with Debug.LogError instead of rethrowing
 * it. The public On... methods are the entry points and build the screen names.
 */
using System;
using UnityEngine;

public class AnalyticsManager : ALRORIOSingleton <AnalyticsManager>
{
	public bool disable;
	public GoogleAnalyticsV4 googleAnalytics;

	private void NewEvent (String s)
	{
		try {
			if (!disable && googleAnalytics)
				googleAnalytics.LogScreen (s);
		} catch (System.Exception e) {
			Debug.LogError (e);
		}
	}

	/// <summary>
	/// Appends the number after a space: NewEvent("Level Win", 0) logs the screen "Level Win 0".
	/// </summary>
	private void NewEvent (String s, int n)
	{
		try {
			if (!disable && googleAnalytics)
				googleAnalytics.LogScreen (s + " " + n);
		} catch (System.Exception e) {
			Debug.LogError (e);
		}
	}

	/// <summary>
	/// The float interval is cast to long, so a value such as 2.9 is sent as 2.
	/// </summary>
	private void LogTime (String s, float n)
	{
		try {
			if (!disable && googleAnalytics)
				googleAnalytics.LogTiming (new TimingHitBuilder ().SetTimingName (s).SetTimingInterval ((long)(n)));
		} catch (System.Exception e) {
			Debug.LogError (e);
		}
	}
	public void Init ()
	{
		NewEvent ("Init");
	}
	

	public void OnLevelWin ()
	{
		NewEvent ("Level Win", 0);
		LogTime ("Level Time ", 0);
	}

	public void OnPickup ()
	{
		NewEvent ("Level Pickup", 0);
		LogTime ("Pickup Time ", 0);
	}

	public void OnLap (int lap)
	{
		NewEvent ("Level Lap " + lap);
		LogTime ("Lap Time  ", 0);
	}

	public void OnLevelFailed ()
	{
		NewEvent ("Level Fail", 0);
		LogTime ("Level Time ", 0);
	}

	public void OnStart ()
	{
		NewEvent ("Level Start", 0);
	}

	public void OnRestart ()
	{
		NewEvent ("Level Restart", 0);
	}

	public void OnMoreGamesPressed ()
	{
		NewEvent ("More game pressed");
	}

	public void OnApplicationQuit ()
	{
		NewEvent ("Quit from " + 0);
		
	}

	public void OnMenu ()
	{
		NewEvent ("Menu " + 0);
	
	}

	public void MoreGamersEvent (string e)
	{
		NewEvent ("MoreGamers " + e);
	}

	public void OnMenuEnable(string menuName) {

		// Here the disable check only gates the debug log, because NewEvent checks the flag again.
		if (!disable) {
			this.NewEvent ("Menu View " + menuName);
			Debug.Log ("Logging menu view: " + menuName);
		}

	}

}
