/*
 * Runs a countdown while the player's voxel hit box sits wholly inside this spot's box collider,
 * turning the particle effect green and showing the time left. Leaving the spot resets it. When
 * the countdown bottoms out it notifies SpeedParkingManager, if one exists, and ends the game with
 * a Fail result.
 */
using UnityEngine;
using EVP;

public class ParkingSpot : MonoBehaviour {

	private BoxCollider thisCollider;
	private Bounds thisBounds;
	private Bounds otherBounds;
	public float timerLimit = 3f;
	public ParticleSystem parkingParticle;
	public Material redParticle;
	public Material greenParticle;
	public float timer;
	public UnityEngine.UI.Text timerText;
	public bool playerInBounds = false;
	public bool endOnEnter;
	public bool endlessMode;
	public bool endOnEnterDelayed;
	private ParkingSpot thisParkingSpot;
	private bool isZero;
	private BoxCollider playerVoxelHitBox;

	void Start () {
		
		if(thisCollider == null)
			thisCollider = GetComponent<BoxCollider>();

		// Bounds are taken once here in world space, so later moves of the spot are not reflected.
		thisBounds = thisCollider.bounds;

		timer = timerLimit;
		timerText.gameObject.SetActive(false);
		
		if(thisParkingSpot == null)
			thisParkingSpot = gameObject.GetComponent<ParkingSpot>();

		playerVoxelHitBox = GameManager.I.playerObject.GetComponent<VoxelDamageManager>().voxelVolume.Hitbox;

	}

	public bool testBounds(Bounds Encapsulator, Bounds Encapsulating) {
		// Both corners of an axis-aligned box lying inside means the whole box is inside.
		return Encapsulator.Contains(Encapsulating.min) && Encapsulator.Contains(Encapsulating.max);
	}

	void OnTriggerStay(Collider other)
	{
		if(other.transform.root.tag == "Player" && endOnEnterDelayed)
		{
			otherBounds = playerVoxelHitBox.bounds;

			playerInBounds = testBounds(thisBounds, otherBounds);
		}
	}

	void OnTriggerEnter(Collider col)
	{
	}
	
	/// <summary>
	/// Any collider leaving resets the state, not only the player.
	/// </summary>
	void OnTriggerExit()
	{
		playerInBounds = false;
		timerText.gameObject.SetActive(false);
		timer = timerLimit;
	}

	void Update () 
	{
		if(playerInBounds)
		{
			parkingParticle.GetComponent<ParticleSystemRenderer>().material = greenParticle;
			
			
			if(!timerText.gameObject.activeInHierarchy)
			{
				timerText.gameObject.SetActive(true);
			}	
			
			timer = timer - Time.deltaTime;
			timerText.text = timer.ToString("N0");
			
			// Clamping to exactly 1 makes the equality test below reliable. With timerLimit 3 it
			// fires about two seconds after the player is fully inside, and isZero keeps it to
			// once per spot.
			if(timer <= 1f)
			{
				timer = 1f;
			}
			if(!isZero && timer == 1f)
			{

				isZero = true;

				if(SpeedParkingManager.Instance)
				{
					SpeedParkingManager.Instance.SetMaxUnlockedLevel();
					SpeedParkingManager.Instance.ToggleNextLevel(true);
				}

				GameManager.I.EndGame("Fail");
			}
			
		}
		else
		{
			parkingParticle.GetComponent<ParticleSystemRenderer>().material = redParticle;
			timerText.gameObject.SetActive(false);
			return;
		}
	}
}
