/*
 * Reports this object's name to AnalyticsManager each time the object is enabled.
 */
using UnityEngine;

public class AnalyticsUI : MonoBehaviour {
    void OnEnable()
    {
        AnalyticsManager.I.OnMenuEnable(gameObject.name.ToString());
    }
}
