/*
 * Each physics step places the sledge where the wheel touches the ground and holds every child
 * wheel with a fixed brake torque. A ray is cast down from the wheel centre: a hit puts the sledge
 * one radius above the hit point, and a miss leaves it at full suspension reach.
 */
using UnityEngine;

public class ChopperSledge : MonoBehaviour {
	public WheelCollider col;
	public Transform sledge;
	WheelCollider[] allColliders;

	// Use this for initialization
	void Start () {
	
		allColliders = GetComponentsInChildren<WheelCollider>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		SledgeAlign();
		Brake();

	}

	void SledgeAlign()
	{
		RaycastHit hit;
		WheelHit cHit;

		Vector3 wPos = col.transform.TransformPoint(col.center);
		col.GetGroundHit(out cHit);

		// Ray length is suspension travel plus radius, scaled by the local Y scale; for example,
		// 0.2 + 0.5 at scale 1 reaches 0.7.
		if (Physics.Raycast(wPos, -col.transform.up, out hit, (col.suspensionDistance+col.radius)*transform.localScale.y))
		{
			sledge.transform.position = hit.point + col.transform.up * col.radius * transform.localScale.y;
			float utilisedDistance = (-col.transform.InverseTransformPoint(cHit.point).y-col.radius) /col.suspensionDistance;
			Debug.DrawLine(cHit.point,cHit.point + col.transform.up * (cHit.force/8000), utilisedDistance <= 0 ? Color.magenta : Color.white);
			Debug.DrawLine(cHit.point, cHit.point - col.transform.forward * cHit.forwardSlip, Color.green);
			Debug.DrawLine(cHit.point, cHit.point - col.transform.right * cHit.sidewaysSlip , Color.red);
		} else {
			sledge.transform.position = wPos - col.transform.up * col.suspensionDistance * transform.localScale.y;
		}

	}

	void Brake()
	{
		foreach(WheelCollider c in allColliders){
		
			c.brakeTorque = 100f;
		}
	}
}
