/*
 * Splits enemy damage across voxel body parts. On Start each part sets its health to half its
 * voxel count and adds that to the parent's total. A collision moves the parent's exploder to the
 * contact point and explodes this part's volume. UpdateDamage then passes the exploded voxel count
 * to both the parent and the part. An overdamaged head kills the enemy, and other parts may break
 * off as loose physics bodies.
 */
using UnityEngine;
using System.Collections;
using PicaVoxel;

public class EnemyVoxelPart : MonoBehaviour {
    public VoxelEnemy parent;
    Collider mycollider;
    Frame fr;
    int currentHits = 0;
    bool isCollided = false;
    public int maxHealth = 100;
    public bool isHead = false;

    public int currentDamage;

    void Start() {
	if (mycollider == null) {
	    mycollider = gameObject.GetComponent<BoxCollider>();
	}
	fr = gameObject.GetComponent<Volume>().GetCurrentFrame();

	// Overwrites the inspector default: for example, 400 voxels give a maxHealth of 200.
	maxHealth = fr.CountVoxels() / 2;
	parent.totalHealth += maxHealth;
    }

    void OnCollisionEnter(Collision col) {
	// Debounce: only the first contact in each 0.1 s window explodes voxels, and ResetCollision
	// clears the flag.
	if (isCollided) {
	    return;
	}

	isCollided = true;
	currentHits++;
	parent.exploder.transform.position = col.contacts[0].point;
	parent.exploder.SetEnemyVoxelPart(gameObject);
	parent.exploder.ExplodeOneVolume(gameObject);

	StartCoroutine(ResetCollision());
    }

    IEnumerator ResetCollision() {
	yield return new WaitForSeconds(0.1f);

	isCollided = false;
    }

    public void UpdateDamage(int explodedCount) {
	parent.UpdateDamage(explodedCount);
	currentDamage += explodedCount;

	parent.CharacterSounds();

	// Strict comparison, so damage equal to maxHealth does not yet break the part.
	if (currentDamage > maxHealth) {
	    if (isHead) {
		parent.EnemyDied();
	    }
	    else {
		// Parts under a parent named "Body" never detach.
		if (gameObject.transform.parent.name.Contains("Body")) {
		    return;
		}
		// The Rigidbody check makes detaching happen once, and unparenting lets the part fall free
		// of the enemy.
		if (!gameObject.GetComponent<Rigidbody>()) {
		    gameObject.AddComponent<Rigidbody>();
		    gameObject.GetComponent<Rigidbody>().isKinematic = false;
		    if (gameObject.transform.parent.name.Contains("Leg")) {
			parent.GetComponent<Wander>().StartLimp();
		    }
		    transform.parent = null;
		    this.enabled = false;
		}
	    }
	}
    }
}
