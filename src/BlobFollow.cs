/*
 * Keeps a blob shadow under a vehicle or character by detaching the BlobShadow child. Each frame
 * it places the shadow at the object's x and z, at a fixed height offset from a center of mass
 * transform. It also turns the shadow to the object's yaw. The type flags, and whether the object
 * is the player, decide which transform serves as center of mass.
 */
using UnityEngine;

public class BlobFollow : MonoBehaviour {

	public bool isPlayer;
	public bool isHeli;
	public Transform heliCoM;
	public Transform myTransform;

	public bool isHover;
	private HoverController hc;

	public bool isFps;

	public bool isChar;
	private Transform charTarget;

	public bool isHighway;

	public GameObject blob;
	public bool isActive = true;
	private VoxelDamageManager vdm;
	private Vector3 originalBlobPos;
	private Transform playerCoM;


	private float heightDiff;

	 void Start()
	 {

		 if(isFps)
		 {
			 // Start still runs to the end after this, but Update stops while the object is
			 // inactive.
			 gameObject.SetActive(false);
		 }

		myTransform = gameObject.transform;
		blob = myTransform.FindChild("BlobShadow").gameObject;
		originalBlobPos = blob.transform.position;
		
		if(isChar)
		{
			charTarget = GameObject.FindGameObjectWithTag("CamTargetCOM").gameObject.transform;
		}

				 
	  	if(myTransform.tag == "Player")
	  	{       
	       isPlayer = true; 
		}
		
		  // Flags are checked in order, so the first true one wins; isHeli only matters for the
		  // player.
		  if(isPlayer)
		  {
			if(isHeli)
			{
				playerCoM = heliCoM;
			}	
			else if(isHover)
			{
				hc = gameObject.GetComponent<HoverController>();
				playerCoM = hc.CoM;
			}
			else if(isChar)
			{
				playerCoM = charTarget;
			}
			else if(isHighway)
			{
				playerCoM = gameObject.GetComponent<EVP.VehicleController>().centerOfMass.transform;
			}
			else{
				playerCoM = gameObject.GetComponent<EVP.VehicleController>().centerOfMass.transform;
			}
		  }
		  else
		  {
			if(isHover)
			{
				hc = gameObject.GetComponent<HoverController>();
				playerCoM = hc.CoM;
			}
			else if(isChar)
			{
				playerCoM = charTarget;
			}
			else if(isHighway)
			{
				playerCoM = gameObject.GetComponent<TrafficCarController>().CoM;
			}
			else{
				playerCoM = gameObject.GetComponent<SAICSmartAICar>().COM.transform;
			}
		  }
		
		if(vdm == null)
		{
			vdm = gameObject.GetComponent<VoxelDamageManager>();
		}
		 // Unparenting keeps the vehicle's pitch and roll off the shadow; only yaw is copied in
		 // Update.
		 blob.transform.parent = null;

		// A blob at y 0.1 over a center of mass at 0.6 gives -0.5, kept constant as the body
		// moves.
		heightDiff = originalBlobPos.y -playerCoM.position.y;
	 }
 
	 void Update()
	 {
			if(blob != null)
			{
				blob.transform.position = new Vector3(myTransform.position.x, playerCoM.position.y + heightDiff, myTransform.position.z);
				float yRotation = myTransform.eulerAngles.y;
				blob.transform.eulerAngles = new Vector3(blob.transform.eulerAngles.x, yRotation, blob.transform.eulerAngles.z);
			}
	 }

}
