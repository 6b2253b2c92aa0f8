/*
 * Walks a zombie. In the zombie shooter it heads straight for the level's end point
 * (VoxelFpsManager.activeEndPoint), where the dead zone waits; elsewhere (the highway) it strolls
 * ahead, turning to a new random heading every few seconds. attackDamage is what the player loses
 * when the zombie gets through. StartLimp, sent when a leg is shot off, slows the walk for good.
 */
using UnityEngine;

public class Wander : MonoBehaviour {

	public int attackDamage = 10;
	public float speed = 1.5f;
	public float limpFactor = 0.5f;
	public float turnSpeed = 90f;
	public float directionChangeInterval = 3f;
	public float maxHeadingChange = 45f;

	private Transform endPoint;
	private float heading;
	private float headingTimer;
	private bool limping;

	void Start()
	{
		if(VoxelFpsManager.Instance)
		{
			endPoint = VoxelFpsManager.Instance.activeEndPoint;
		}
		heading = transform.eulerAngles.y;
	}

	void Update()
	{
		float step = speed * Time.deltaTime;
		if(endPoint)
		{
			Vector3 goal = new Vector3(endPoint.position.x, transform.position.y, endPoint.position.z);
			Vector3 direction = goal - transform.position;
			if(direction.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), turnSpeed * Time.deltaTime);
			}
			transform.position = Vector3.MoveTowards(transform.position, goal, step);
		}
		else
		{
			headingTimer += Time.deltaTime;
			if(headingTimer >= directionChangeInterval)
			{
				headingTimer = 0f;
				heading += Random.Range(-maxHeadingChange, maxHeadingChange);
			}
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0f, heading, 0f), turnSpeed * Time.deltaTime);
			transform.position += transform.forward * step;
		}
	}

	public void StartLimp()
	{
		if(limping)
		{
			return;
		}
		limping = true;
		speed *= limpFactor;
	}
}
