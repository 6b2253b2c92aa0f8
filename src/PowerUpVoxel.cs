/*
 * Drives one collectible or bomb in the arena: it spins about its vertical axis each frame and
 * reacts to a qualifying trigger contact. A bomb reacts to a collider tagged "Chasis", pushes that
 * object's root rigidbody away and reports BombPowerUp. Any other kind reacts to an object whose
 * root is tagged "Player", reports each of its set flags by message to SimulatorManager.I's object
 * and plays a sound. Either way it hides itself, and if destroyAfter is set it is destroyed a
 * tenth of a second later.
 */
using UnityEngine;
using System.Collections;

public class PowerUpVoxel : MonoBehaviour {

	Collider myCollider;
	Transform myTransform;
	public float timeAmount;
	Coin coinTrigger;
	
	public bool giveHealth;
	public bool giveBoost;
	public bool explode;
	public bool isCoin;
	public bool isFuel;

	[Header("Explode Varibles")]
	public GameObject explodeParticle;
	public float radius;
	public float power;
    public float rotationSpeed = 60.0f;
    public float explosionOffset = 3.0f;
    public bool destroyAfter;
			
	[Header("Coin Varibles")]
	public int coinValue;

	void Start()
	{
		myCollider = gameObject.GetComponent<Collider>();
		myTransform = gameObject.transform;
    }

	void Update()
	{
		myTransform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
    }

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Chasis" && explode)
		{
			// Disabling the collider first keeps later contacts from firing this branch again
			// while the bomb waits to be destroyed.
			myCollider.enabled = false;

			SoundEffects(MenuHandlerGameplay.Instance.blastSFX);

			explodeParticle.SetActive(true);
			SimulatorManager.I.gameObject.SendMessage("BombPowerUp", gameObject, SendMessageOptions.DontRequireReceiver );
			// Integer Random.Range excludes 4, so the blast centre is the bomb itself, or
			// explosionOffset to its right or left along world x, each one time in three.
			int minRadiusType = Random.Range(1,4);
			Vector3 m_Center = new Vector3(0,0,0);

			if(minRadiusType == 1)
			{
                m_Center = transform.position;
            }else if(minRadiusType == 2){
                m_Center = new Vector3(transform.position.x + explosionOffset, transform.position.y, transform.position.z);
            }else if(minRadiusType == 3){
                m_Center = new Vector3(transform.position.x - explosionOffset, transform.position.y, transform.position.z);
            }

			// The push uses an upward modifier of 3 and is applied as a single impulse.
			col.transform.root.gameObject.GetComponent<Rigidbody>().AddExplosionForce(power, m_Center, radius, 3.0F, ForceMode.Impulse);

			gameObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;

			if(destroyAfter)
			{
				StartCoroutine(DestroyObjectDelayed());
			}


		}else if (col.transform.root.tag == "Player" && !explode)
		{
			myCollider.enabled = false;
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			if(transform.GetComponentInChildren<Coin>())
			{
				transform.GetComponentInChildren<Coin>().enabled = false;
				transform.GetComponentInChildren<Coin>().collided = false;
			}

			// The flags are checked independently, so a pickup with several flags set sends
			// several messages and plays several sounds.
			if(isCoin)
			{
				SimulatorManager.I.gameObject.SendMessage("CoinCollected", gameObject, SendMessageOptions.DontRequireReceiver );
				SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
			}

			if(giveHealth)
			{
				SimulatorManager.I.gameObject.SendMessage("RepairPowerUp", gameObject, SendMessageOptions.DontRequireReceiver );
				SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
			}

			if(giveBoost)
			{
				SimulatorManager.I.gameObject.SendMessage("BoostPowerUp", gameObject, SendMessageOptions.DontRequireReceiver );
				SoundEffects(MenuHandlerGameplay.Instance.batterySFX);
			}

			if(isFuel)
			{
				SimulatorManager.I.gameObject.SendMessage("FuelPowerUp", gameObject, SendMessageOptions.DontRequireReceiver );
				SoundEffects(MenuHandlerGameplay.Instance.batterySFX);
			}

			if(destroyAfter)
			{
				StartCoroutine(DestroyObjectDelayed());
			}
		}



	}

	IEnumerator DestroyObjectDelayed()
	{
		yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
    }

	/// <summary>
	/// The sound object is parented to the pickup's parent, not to the pickup, so it keeps playing
	/// after the pickup is destroyed. It plays as 2D and removes itself after the clip's length.
	/// While it exists, it counts as a child of any slot the pickup sat under.
	/// </summary>
	void SoundEffects(AudioClip sfxClip)
	{
		//creates an empty object and places it at the current object's position ;
		GameObject myEffectObject = new GameObject (sfxClip.name); myEffectObject.AddComponent<AudioSource> ();
		myEffectObject.transform.parent = transform.parent; myEffectObject.transform.localPosition = Vector3.zero;
		myEffectObject.GetComponent<AudioSource> ().spatialBlend = 0; 
		myEffectObject.GetComponent<AudioSource> ().volume = 0.7f; 
		myEffectObject.GetComponent<AudioSource> ().clip = sfxClip; 
		myEffectObject.GetComponent<AudioSource> ().Play ();
		Destroy (myEffectObject, sfxClip.length);	
	}
}
