/*
 * Keeps an array of the s_Waypoints on TrafficParent's children and calls their LateCustomUpdate
 * from its own LateUpdate.
 */
using UnityEngine;

public class WaypointManager : ALRORIOSingleton<WaypointManager>
{
    public s_Waypoints[] sCars;
    public int sCarsNum;
    public Transform carsParent;

    void Start()
    {
        carsParent = GameObject.Find("TrafficParent").transform;
        // RegisterCar rebuilds the array after 1 second and then every 5 seconds, picking up added
        // or removed children.
        InvokeRepeating("RegisterCar", 1f, 5f);
    }

    void LateUpdate()
    {
		if (sCarsNum > 0)
        {
            for(int i=0; i < sCarsNum; i++)
            {
                // Entries are null when a child has no s_Waypoints, so those are skipped.
                if (sCars[i])
                {
                    sCars[i].LateCustomUpdate();
                }
            }
        }
    }

    public void RegisterCar()
    {
        int i = 0;
        int newSize = carsParent.childCount;
        sCars = new s_Waypoints[newSize];

        foreach(Transform child in carsParent)
        {
            sCars[i] = child.gameObject.GetComponent<s_Waypoints>();
            i++;
        }
        sCarsNum = sCars.Length;
    }

    public void DeregisterCar()
    {
        sCars = FindObjectsOfType<s_Waypoints>();
        sCarsNum = sCars.Length;
    }
}
