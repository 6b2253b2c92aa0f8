//The following script makes a car follow a waypoint. It's very BASIC, not much that you could definitely work with, just a skeleton that needs to be changed. 

using UnityEngine;
using System.Collections;

//REMEMBER TO SET THE RIGHT TAG!!!!!!!!!!!!!!!!!!!!!!!!
public class s_Waypoints : MonoBehaviour 
{
	//Inits
    public float accel = 0.8f;
	public float inertia = 0.9f;
    public float speedLimit = 10f;
    public float minSpeed = 1f;
    public float stopTime = 1f;
    public float rotationDamping = 6f;
    public bool smoothRotation = true;
    //Hiden from editor
    private float currentSpeed;
    private float functionState;
    private bool accelState;
    private bool slowState;

    [Header("Live Data")]
    public int WPindexPointer;
    public Transform[] waypoints;
    public Transform waypoint;
    private bool Stop;
    public bool destroyAtEnd;
    private int totalWaypoints;
    public Transform parentSpawner; //should always be a SimpleCarSpawner object, who spawned this car. used for destroy routine.  

    void Start()
    {
        functionState = 0;
        waypoint = waypoints[WPindexPointer];
        totalWaypoints = waypoints.Length;
    }
    
    
    //With LateCustomUpdate we assure our update is ordered with Cars.cs script update method.
    public void LateCustomUpdate()
    {
		if(Stop || !GameManager.I.inGame)
        {
            return;
        }

        //Get up and goooo!!!!
        if((waypoint.position - transform.position).sqrMagnitude < 9f && waypoint.tag == "Waypoint")
        {
            WPindexPointer++;
            
            if(WPindexPointer >= waypoints.Length)
            {
                WPindexPointer = 0;
            }
            
            waypoint = waypoints[WPindexPointer];
            functionState = 1;  //switch to functon1
        }	

        //Acceleration of a gameObject using a FALSE inertia, but it's a very healthy inaccurate function to fake the
        //physics of a real aceleration function.
        if (functionState == 0)
        {
            Accell();
        }
        if (functionState == 1)
        {
            Accell();
        }

        if(destroyAtEnd == true && WPindexPointer == totalWaypoints - 1)
        {
            parentSpawner.SendMessage("DeductSpawnedCar", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }

    private void Accell()
    {
        //Updates a bool used at Stop/Accell update methods to assure no errors.
        if (!accelState)
        {
            accelState = true;
            slowState = false;
        }
        
        if (waypoint && smoothRotation)
        {
            Quaternion rotation = Quaternion.LookRotation(waypoint.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationDamping);
        }
        
        //A false inertia turns into currentspeed by using the accel offset
        currentSpeed = currentSpeed + accel * accel;
        transform.Translate(0f, 0f, Time.deltaTime * currentSpeed);

        //if the currentspeed pass by the highLimit condition settled by an inspector offset variable,
        //restore it to a fix and constant value.
        if (currentSpeed >= speedLimit)
        {
            currentSpeed = speedLimit;
        }
    }

    private IEnumerator Slow()
    {
		Debug.Log("Goingggggggggg slowwwwwwwww...");
        //Updates a bool used at Stop/Accell update methods to assure no errors.
        if (!slowState)
        {
            accelState = false;
            slowState = true;
        }

        //A false inertia turns into currentspeed by using the slow offset
        currentSpeed = currentSpeed * inertia;
        transform.Translate(0f, 0f, Time.deltaTime * currentSpeed);

        //if currentspeed lower it's minSpeed condition to a point where is too slow,
        //stop it and reset a timer in order to make it wait a few time before continue
        //into another turn idk what else to say xDDD.
        if (currentSpeed <= minSpeed)
        {
            yield return new WaitForSeconds(stopTime);
            functionState = 0;
        }
    }
    
    //This is called by the S_WaypointStopper script to stop this unit (lets say if he is colliding something), but could be called by any other externals sources,
    //so feel free to use this method to great your GTA5-like AI!
    public void StopCollider(bool stop)
    {
        this.Stop = stop;
    }

}
