/*
 * Moves a character directly with the raw arrow or WASD axes, without physics. It sends vertical
 * input to the Animator and turns a separate graphic to face the direction of movement.
 */
using UnityEngine;

public class SimpleCharController : MonoBehaviour {
	private float horMovement;
	private float vertMovement;
	public Transform playergraphic;
	private float speed = 1.5f;
	public Animator charAnim;

	// Update is called once per frame
	void Update () {
		horMovement = Input.GetAxisRaw("Horizontal");
		vertMovement = Input.GetAxisRaw("Vertical");

		charAnim.SetFloat("speed", vertMovement);

		Movement();
	}

	private void Movement () {
		// Moving on both axes at once lowers speed from 1.5 to 1 to limit diagonal speed.
		if (horMovement != 0 && vertMovement != 0)
		{
			speed = 1f;
		}
		else
		{
			speed = 1.5f;
		}
		transform.Translate(transform.right * horMovement * Time.deltaTime*speed);
		transform.Translate(transform.forward * vertMovement * Time.deltaTime*speed);
	
		var movementVector = new Vector3(horMovement, 0 , vertMovement);
		
		// Without input the graphic keeps its last facing, since LookRotation needs a non-zero
		// vector.
		if(movementVector != Vector3.zero){
			var rotatedVector = Quaternion.LookRotation(movementVector);
			// Turns a fraction of the way each frame, about 13% at 60 frames per second, so the
			// turn eases in.
			playergraphic.transform.rotation = Quaternion.Slerp(playergraphic.transform.rotation, rotatedVector, Time.deltaTime * 8);
		}
		
	}
}
