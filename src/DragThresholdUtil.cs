/*
 * Scales the UI drag threshold by screen DPI against 160 dpi, never below the default: 10 px at
 * 480 dpi becomes 30.
 */
using UnityEngine;

public class DragThresholdUtil : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int defaultThreshold = UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold;
		UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = Mathf.Max(
			defaultThreshold, 
			(int)( defaultThreshold * Screen.dpi / 160f )
		);
	}
}
