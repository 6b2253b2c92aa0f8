/*
 * A cell of a breakable voxel body: a collision or an EnteredCollision call moves the parent
 * VoxelFractal's shared exploder to a point and detonates it. isCollided and ResetCollision then
 * ignore further hits for 0.5 s. Each accepted hit raises currentHits, and an exploding hit that
 * reaches maxHits disables the collider.
 */
using UnityEngine;
using System.Collections;

public class ChildHitBox : MonoBehaviour {

    public VoxelFractal parent;

    private BoxCollider mycollider; 
    
    private int currentHits;
    private bool isCollided;

    public int maxHits = 3;

    public bool customFractal;
    private float expRadius;

	// Use this for initialization
	void Start () {
		// Cells made by VoxelFractal.BuildBody start with no parent and read it, its hit limit and
		// the exploder radius from their transform parent; SetCustomFractal does the same for
		// static cells.
		if(parent == null) {
            parent = transform.parent.GetComponent<VoxelFractal>();
            maxHits = parent.maxHitCount;
            expRadius = parent.exploder.ExplosionRadius;
        }

        mycollider = gameObject.GetComponent<BoxCollider>();
	}

    public void SetCustomFractal(VoxelFractal vf) {
        parent = vf;
        expRadius = parent.exploder.ExplosionRadius;
        maxHits = parent.maxHitCount;
        parent.RegisterCollider(gameObject.GetComponent<BoxCollider>());
    }

    void OnCollisionEnter(Collision col) {

        if(isCollided) {
            return;
        }

        isCollided = true;

        currentHits++;

        // Floor hits count and start the cooldown but neither explode nor disable the collider.
        if(col.collider.transform.root.tag == "MapFloor") {
            StartCoroutine(ResetCollision());
            return;
        }

        parent.exploder.transform.position = mycollider.bounds.center;

        parent.exploder.Explode(new Vector3(0, 0.2f, 0), parent.picaVolume);

        StartCoroutine(ResetCollision());

        if(currentHits >= maxHits) {
            mycollider.enabled = false;
        }
    }

    public void EnteredCollision(Vector3 position, float f = 0) {

        if(isCollided) {
            return;
        }

        // Zero restores the stored radius; any other value stays on the shared exploder
        // afterwards, for collision explosions too.
        if(f == 0) {
            parent.exploder.ExplosionRadius = expRadius;
        } else {
            parent.exploder.ExplosionRadius = f;
        }


        isCollided = true;

        currentHits++;

        parent.exploder.transform.position = position;

        parent.exploder.Explode(new Vector3(0, 0.2f, 0), null);

        StartCoroutine(ResetCollision());

        if(currentHits >= maxHits) {
            mycollider.enabled = false;
        }
    }

    IEnumerator ResetCollision() {

        yield return new WaitForSeconds(0.5f);

        isCollided = false;
    }
}
