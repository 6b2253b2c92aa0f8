/*
 * Moves a capsule character with Rigidbody physics. Update reads input every frame: it turns the
 * character, sets the jump flag and feeds attack values to the Animator. FixedUpdate changes
 * velocity toward a target speed only while the character is grounded; in the air it adds only a
 * small amount of control. The grounded flag is cleared after each grounded physics step and set
 * again only by the collision callbacks, through TrackGrounded. When the character stands on a
 * kinematic body, that body's velocity is subtracted so the character moves relative to it.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (CapsuleCollider))]

public class CharController : MonoBehaviour {

	private bool grounded = false;

	public Animator animator;

	private Vector3 groundVelocity;
	
	private CapsuleCollider capsule;
	
	public string horizontalAxis = "Horizontal";
	public string verticalAxis = "Vertical";
	public string runAxis = "HorizontalRun";
	public string jumpAxis = "Jump";

	public string attackPrimaryAxis = "Fire1";
	public string attackSecondaryAxis = "Fire2";

	public float walkSpeed = 8.0f;
	public float walkBackwardSpeed = 4.0f;
	public float runSpeed = 14.0f;
	public float runBackwardSpeed = 6.0f;
	public float sidestepSpeed = 8.0f;
	public float runSidestepSpeed = 12f;
	
	public float maxVelocityChange = 10.0f;
	public float rotSpeed = 90f;
	
	public float inAirControl = 0.1f;
	public float jumpHeight = 2.0f;
	
	public bool canRunSidestep = true;
	public bool canJump = true;
	public bool canRun = true;
	
	void Awake () 
	{
		capsule = GetComponent<CapsuleCollider>();
		
		// Freezing rotation stops collisions from tipping the capsule over. Turning only happens
		// through transform.Rotate in Update.
		GetComponent<Rigidbody>().freezeRotation = true;
		GetComponent<Rigidbody>().useGravity = true;

	}

	void Start () {
	
	}

	private bool jumpFlag;

	void Update ()
	{

		// The jump flag is set in Update and used in FixedUpdate, so a press between physics steps
		// is still seen.
		jumpFlag = Input.GetAxis (jumpAxis) > 0 ? true : false;
		animator.SetFloat ("Jump", Input.GetAxis (jumpAxis));
		transform.Rotate (0,Input.GetAxis (horizontalAxis) * rotSpeed * Time.deltaTime, 0);
		animator.SetFloat ("PrimaryAttack", Input.GetAxis (attackPrimaryAxis));
		animator.SetFloat ("SecondaryAttack", Input.GetAxis (attackSecondaryAxis));

	}
	
	void FixedUpdate ()
	{
		var inputVector = new Vector3 (0,0, Input.GetAxis(verticalAxis));
		
		animator.SetFloat ("Move", Input.GetAxis (verticalAxis));

		if (grounded) {
			var velocityChange = CalculateVelocityChange(inputVector);
			GetComponent<Rigidbody>().AddForce (velocityChange, ForceMode.VelocityChange);

			if ( canJump && jumpFlag )
			{
				jumpFlag = false;
				GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, GetComponent<Rigidbody>().velocity.y + CalculateJumpVerticalSpeed(), GetComponent<Rigidbody>().velocity.z);
			}
			
			// Stays false until the next OnCollisionEnter or OnCollisionStay finds a contact near
			// the feet.
			grounded = false;
		} else {
			// Air control
			var airDirection = transform.TransformDirection (inputVector) * inAirControl;
			GetComponent<Rigidbody>().AddForce(airDirection, ForceMode.VelocityChange);
		}
	}
	
	void OnCollisionExit (Collision collision) 
	{
		// Unparents the character when it leaves the object it is parented to.
		if (collision.transform == transform.parent)
		{
			transform.parent = null;
		}
	}

	void OnCollisionStay (Collision col) 
	{
		TrackGrounded (col);
	}

	void OnCollisionEnter (Collision col) 
	{
		TrackGrounded (col);
	}

	Vector3 CalculateVelocityChange (Vector3 inputVector)
	{

		// Calculate how fast we should be moving
		var targetVelocity = inputVector;
		
		// Forward input uses the forward speeds. Zero or backward input uses the backward speeds.
		// Run speeds apply when the flag is set and the runAxis button is held.
		if (inputVector.z > 0)
		{
			targetVelocity.z *= canRun && Input.GetButton(runAxis) ? runSpeed : walkSpeed;
		}
		else
		{
			targetVelocity.z *= canRun && Input.GetButton(runAxis) ? runBackwardSpeed : walkBackwardSpeed;
		}


		// The scaling acts on the character's own x and z, then turns into world space.
		targetVelocity.x *= canRunSidestep && Input.GetButton(runAxis) ? runSidestepSpeed : sidestepSpeed;
		targetVelocity = transform.TransformDirection (targetVelocity);
		
		// Apply a force that attempts to reach our target velocity
		var velocity = GetComponent<Rigidbody>().velocity - groundVelocity;
		var velocityChange = (targetVelocity - velocity);
		// The step is clamped to maxVelocityChange on each axis. For example, a target of 14 from
		// -3 needs a change of 17, which is clamped to 10.
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		// Vertical velocity is left to gravity and jumps.
		velocityChange.y = 0;
		
		return velocityChange;
	}

	float CalculateJumpVerticalSpeed ()
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex with
		return Mathf.Sqrt(2 * jumpHeight * Mathf.Abs(Physics.gravity.y));
	}

	void TrackGrounded (Collision collision)
	{
		// A contact counts as ground only if it is lower than 90% of the capsule radius above its
		// bottom.
		float minimumNormalY = capsule.bounds.min.y + (capsule.radius * 0.9f) ;

		foreach (var contact in collision.contacts) {
		
			if (contact.point.y < minimumNormalY) {

				if ( isKinematic( collision ) )	{
					groundVelocity = collision.rigidbody.velocity;
				}
				else {
					groundVelocity = Vector3.zero;
				}

				grounded = true;
			}
			// Only the first contact of each collision is checked.
			break;
		}
	}

	private bool isKinematic( Collision collision ) {
		return isKinematic( collision.transform ) ;
	}

	private bool isKinematic( Transform transform ) {
		// Returns true only when the object has a Rigidbody and that Rigidbody is kinematic.
		return transform.GetComponent<Rigidbody>() && transform.GetComponent<Rigidbody>().isKinematic;
	}

	private bool isStatic( Collision collision ) {
		return isStatic( collision.transform ) ;
	}

	private bool isStatic( Transform transform ) {
		return transform.gameObject.isStatic ;
	}

}
