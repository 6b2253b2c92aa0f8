/*
 * Halts and resumes the parent car's s_Waypoints through StopCollider, depending on the tag of
 * whatever this trigger overlaps. Another waypoint car or a chassis stops it and starts a timer
 * that resumes it after the last contact. Semaphore STOP and GO colliders stop and resume it
 * directly. A crossroad trigger makes STOP colliders be ignored for six seconds. A chassis
 * entering also plays the parent's BeepBeepSound child.
 */
using UnityEngine;
using System.Collections;

public class S_WaypointStopper : MonoBehaviour {

	private bool isColliding;
    private s_Waypoints wp;
    private Coroutine carWait;
    private Coroutine chasisWait;
    public bool inCrossRoads;

	// Use this for initialization
	void Start () 
    {
        // Requires the parent object to carry s_Waypoints, since the trigger handlers and timers
        // below all go through wp.
        wp = transform.parent.gameObject.GetComponent<s_Waypoints>();

		if(isColliding)
        {
            isColliding = false;   
        }
	}
	
    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "CrossRoadTrigger")
        {
            // Each entry starts its own six-second window, and while inCrossRoads is true, STOP
            // colliders in OnTriggerStay are ignored.
            StartCoroutine(WaitAndDisable());
        }
        else if(col.gameObject.tag == "Chasis")
        {
            // Searches only the parent car's direct children and plays every one named
            // BeepBeepSound.
            foreach(Transform child in wp.gameObject.transform)
            {
                if(child.gameObject.name == "BeepBeepSound")
                {
                    AudioSource sound = child.gameObject.GetComponent<AudioSource>();
                    sound.Play();
                }
            }
        }
    }

    void OnTriggerExit()
    {
        
    }	
	
    void OnTriggerStay(Collider col)
    {
        // Route markers never count as obstacles, so they return before isColliding is set.
        if(col.gameObject.tag == "Waypoint" || col.gameObject.tag == "Turns" || col.gameObject.tag == "WrongDirection" || col.gameObject.tag == "SpeedLimiter")
        {
            return;
        }
        
        isColliding = true;

        if(col.gameObject.tag == "WaypointCar")
        {
            isColliding = true;
            wp.StopCollider(true);
            // OnTriggerStay runs every physics step while overlapping, so the timer restarts each
            // time and the car resumes only 5 seconds after the last step of contact; the chassis
            // timer below works the same way with 3 seconds.
            if(carWait != null)
            {
                StopCoroutine(carWait);
            }
            carWait = StartCoroutine(WaitAndEvenSpeed(col.gameObject));
        }
        if(col.gameObject.tag == "Chasis")
        {
            isColliding = true;
            wp.StopCollider(true);
            if(chasisWait != null)
            {
                StopCoroutine(chasisWait);
            }
            chasisWait = StartCoroutine(Wait());
        }
        // A GO collider resumes the car at once, even while a car or chassis timer is still
        // pending.
        if(col.gameObject.tag == "SemaphoreColliderSTOP" && inCrossRoads == false)
        {
            isColliding = true;
            wp.StopCollider(true);
        }
        else if(col.gameObject.tag == "SemaphoreColliderGO")
        {
            isColliding = false;
            wp.StopCollider(false);
        }
	}

    IEnumerator Stoper(Collider col)
    {
        s_Waypoints wp = transform.parent.gameObject.GetComponent<s_Waypoints>();
        wp.StopCollider(true);
        yield return new WaitForSeconds(5);
        wp.StopCollider(false);
    }
    
    IEnumerator WaitAndEvenSpeed(GameObject other)
    {
        //Give some time for the collided collider to reach full stop before restting waypoint movement
        yield return new WaitForSeconds(5);
        if(other.gameObject != null)
        {
            // Takes over the speed limit of the car it stopped behind, so both continue under the
            // same limit.
            wp.speedLimit = other.GetComponent<s_Waypoints>().speedLimit;
        }
        wp.StopCollider(false);
    }
    
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        wp.StopCollider(false);
    }
    
    IEnumerator WaitAndDisable()
    {
        inCrossRoads = true;
        yield return new WaitForSeconds(6);
        inCrossRoads = false;
    }
    
    IEnumerator Starter()
    {
        s_Waypoints wp = transform.parent.gameObject.GetComponent<s_Waypoints>();
        wp.StopCollider(false);
        yield return new WaitForSeconds(0);
    }
}
