/*
 * Builds a damageable voxel enemy from separate parts. Start moves each part's child box collider
 * onto the part itself and attaches an EnemyVoxelPart, so explosions report damage through
 * UpdateDamage. The enemy dies when total damage exceeds half of totalHealth, or when its head
 * part breaks. Death stops movement and animation and turns the parts into free rigidbodies. In
 * the voxel FPS mode the body is hidden after a delay. On the highway, a vehicle hitting the
 * trigger kills the enemy, and RecycleBody reassembles it for reuse.
 */
using System.Collections;
using UnityEngine;
using PicaVoxel;
using System.Collections.Generic;

public class VoxelEnemy : MonoBehaviour
{
    public bool isDead = false;
    public Exploder exploder;
    public int aiIndex;
    public Transform[] picaVoxelParts;
    public int totalHealth = 0;
    public int currentDamage = 0;
    List<Transform> originalTransforms = new List<Transform>();
    public AudioClip[] wanderSounds;
    AudioSource auS;
    int randSoundIndex;

    // ----------------------- HIGHWAY RELATED INIT -----------------------
    public Animator charAnimator;

    Transform mapBlip;
    bool isTriggered = false;
    public BoxCollider highwayTriggerCollider;


    void Start() {
	// The collider centre is shifted by the child's local position so the new collider sits in the
	// same place in part space: a child at (0,1,0) with centre (0,0.5,0) gives (0,1.5,0).
	foreach(Transform p in picaVoxelParts) {
	    originalTransforms.Add(p);
	    BoxCollider pCollider = p.GetChild(0).GetComponent<BoxCollider>();
	    p.gameObject.AddComponent<BoxCollider>();
	    p.gameObject.GetComponent<BoxCollider>().size = pCollider.size;
	    pCollider.enabled = false;
	    Vector3 changedCenter = new Vector3(pCollider.center.x + pCollider.transform.localPosition.x, pCollider.center.y + pCollider.transform.localPosition.y, pCollider.center.z + pCollider.transform.localPosition.z);
	    p.gameObject.GetComponent<BoxCollider>().center = changedCenter;
	    // The part's own Start later adds its maxHealth to totalHealth, so the total is zero until
	    // those calls run.
	    p.gameObject.AddComponent<EnemyVoxelPart>();
	    p.gameObject.GetComponent<EnemyVoxelPart>().parent = this;

	    //since the head has a separate indicator
	    if(p.gameObject.name.Contains("Head")) {
		p.gameObject.GetComponent<EnemyVoxelPart>().isHead = true;
	    }

	    // On the highway the part colliders start off, and hits come through the single trigger
	    // collider instead.
	    if(HighwayManager.I) { //since the enemies used to have the picavoxs
		p.gameObject.GetComponent<BoxCollider>().enabled = false;
	    }
	}

	if (HighwayManager.I) {
	    highwayTriggerCollider.enabled = true;
	    highwayTriggerCollider.isTrigger = true; //set it into trigger

	}

	auS = gameObject.AddComponent<AudioSource>();
	auS.loop = false;
	auS.playOnAwake = false;
	auS.volume = 0.33f;
	int wanderLength = wanderSounds.Length;
	// The int overload excludes the upper bound, so one sound index from 0..Length-1 is fixed per
	// enemy.
	randSoundIndex = Random.Range(0, wanderLength);
    }

    public void CharacterSounds() {
	if (isDead)
	    return;
	auS.clip = wanderSounds[randSoundIndex];
	auS.PlayOneShot(wanderSounds[randSoundIndex]);
    }

    public void UpdateDamage(int amount) {
	if (isDead) {
	    return;
	}
	// Each part's health is half its voxels, so death needs more than a quarter of all voxels:
	// 1000 voxels give totalHealth 500 and death above 250.
	int halfOfVoxels = totalHealth / 2;
	currentDamage += amount;
	if (currentDamage > halfOfVoxels) {
	    EnemyDied();
	}

    }

    public void EnemyDiedHighway(Vector3 hitPos) {
	// Raises the blast origin half a unit above the hit point.
	hitPos = new Vector3(hitPos.x, hitPos.y + 0.5f, hitPos.z);
	CharacterSounds();
	isDead = true;
	gameObject.GetComponent<Wander>().enabled = false;
	gameObject.GetComponent<CharacterController>().enabled = false;
	gameObject.GetComponent<Animator>().enabled = false;

	foreach (Transform p in picaVoxelParts) {
	    p.GetComponent<BoxCollider>().enabled = true;
	    p.GetComponent<BoxCollider>().isTrigger = false;
	    if (!p.gameObject.GetComponent<Rigidbody>()) {
		p.gameObject.AddComponent<Rigidbody>();
		p.GetComponent<Rigidbody>().mass = 10.0f;
		p.GetComponent<Rigidbody>().isKinematic = false;
		p.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
		// Only parts still without a Rigidbody get one, mass 10, pushed by an impulse of 50 within
		// radius 10.
		p.GetComponent<Rigidbody>().AddExplosionForce(50f, hitPos, 10f, 0.0f, ForceMode.Impulse);
	    }
	}

	HighwayManager.I.AddCharHit();
        // An integer from 5 to 9, so RecycleBody waits 1.25 to 2.25 s.
        int rand = Random.Range(5, 10);
	if(HighwayManager.I) {
	    StartCoroutine(RecycleBody(rand));
	}
    }

    public void EnemyDied() {
	CharacterSounds();

	isDead = true;
	gameObject.GetComponent<Wander>().enabled = false;
	gameObject.GetComponent<CharacterController>().enabled = false;
	gameObject.GetComponent<Animator>().enabled = false;

	// Only the voxel FPS mode has a NavMeshAgent and counts dead zombies.
	if (VoxelFpsManager.Instance) { //only for the normal voxels fps since its navmesh
	    gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
	    VoxelFpsManager.Instance.transform.SendMessage("AddDeadZombie", SendMessageOptions.DontRequireReceiver); //message functions for the parts
	}

	foreach (Transform p in picaVoxelParts) {
	    if (!p.gameObject.GetComponent<Rigidbody>()) {
		p.gameObject.AddComponent<Rigidbody>();
		p.GetComponent<Rigidbody>().isKinematic = false;
		p.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

		if (HighwayManager.I) {
		    p.GetComponent<BoxCollider>().enabled = true;
		    p.GetComponent<BoxCollider>().isTrigger = false;
		}
	    }
	}

        // A value from 1 to 999, so above 600 gives slow motion about 40% of the time.
        int rand = Random.Range(1, 1000);
	if (rand > 600 && VoxelFpsManager.Instance) { //only for the normal
	    StartCoroutine(SloMo());
	}

	//disable the enemy
        int rand2 = Random.Range(5, 10);
	if(VoxelFpsManager.Instance) {
	    StartCoroutine(DisposeBody(rand2));
	}
    }

    public void EnemyReachedDeadZone() {
	//For highway we don't have an agent

	isDead = true;

	gameObject.GetComponent<Wander>().enabled = false;
	gameObject.GetComponent<CharacterController>().enabled = false;
	gameObject.GetComponent<Animator>().enabled = false;

	gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

	VoxelFpsManager.Instance.transform.SendMessage("AddDeadZombie", SendMessageOptions.DontRequireReceiver); //message functions for the parts

	CharacterSounds();
	foreach (Transform p in picaVoxelParts) {
	    if (!p.gameObject.GetComponent<Rigidbody>()) {
		p.gameObject.AddComponent<Rigidbody>();
		p.GetComponent<Rigidbody>().isKinematic = false;
		p.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
	    }
	}
	// An enemy that reaches the dead zone is disposed of without a delay.
	StartCoroutine(DisposeBody(0));
    }

    IEnumerator SloMo() {
	// WaitForSeconds runs on scaled time, so the slowdown lasts about 1.5 real seconds.
	Time.timeScale = 0.667f;
	yield return new WaitForSeconds(1f);
	Time.timeScale = GameManager.I.globalTimeScale;
    }

    IEnumerator RecycleBody(int rand) {
	// Removes the rigidbodies, disables the colliders, resets each part's local pose and
	// re-enables movement. Clearing isTriggered lets the enemy be hit again.
	yield return new WaitForSeconds((float)rand / 4);
	int index = 0;
	foreach (Transform p in picaVoxelParts) {
	    if (p.gameObject.GetComponent<Rigidbody>()) {
		Destroy(p.gameObject.GetComponent<Rigidbody>());
	    }
	    p.gameObject.GetComponent<BoxCollider>().enabled = false;
	    p.localPosition = Vector3.zero;
	    p.localRotation = Quaternion.identity;
	    index++;
	}
	highwayTriggerCollider.enabled = true;
	isDead = false;
	isTriggered = false;
	gameObject.GetComponent<Wander>().enabled = true;
	gameObject.GetComponent<CharacterController>().enabled = true;
	gameObject.GetComponent<Animator>().enabled = true;
    }

    IEnumerator DisposeBody(int rand) {

	yield return new WaitForSeconds(rand);

	// Requires a blip registered through RegisterBlip beforehand.
	mapBlip.gameObject.SetActive(false);
	gameObject.SetActive(false);
    }

    //For the highway
    public void RegisterBlip(Transform b) {
	mapBlip = b;
    }

    void OnTriggerEnter(Collider col) {
	// Blocks repeated highway hits until RecycleBody clears the flag.
	if (isTriggered) {
	    return;
	}

	if(VoxelFpsManager.Instance && col.gameObject.tag == "DeadZone") {
	    //apply damage to player
	    Wander wandie = gameObject.GetComponent<Wander>();
	    VoxelFpsManager.Instance.DamagePlayer(wandie.attackDamage);
	    EnemyReachedDeadZone();
	}

	if (HighwayManager.I && col.transform.root.tag == "Player") {
	    highwayTriggerCollider.enabled = false;
	    isTriggered = true;
	    // Explodes from the vehicle's centre of mass when it has an EVP controller, otherwise from
	    // the closest point on the collider's bounds.
	    if (col.transform.root.GetComponent<EVP.VehicleController>()) {
		EnemyDiedHighway(col.transform.root.GetComponent<EVP.VehicleController>().centerOfMass.position);
	    }
	    else {
		EnemyDiedHighway(col.ClosestPointOnBounds(col.transform.position));
	    }
	}
    }

    IEnumerator ResetTrigger() {
	yield return new WaitForSeconds(2f);
	isTriggered = false;
    }
}
