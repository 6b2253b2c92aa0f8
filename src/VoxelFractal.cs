/*
 * Makes a PicaVoxel volume breakable in parts. Start either cuts the volume's hitbox into a
 * divideFactor-cubed grid of child colliders with ChildHitBox, or, with useStatic, hands itself to
 * each child of staticParent. Every cell's collider lands in boxColliders, and the cells share
 * exploder, picaVolume and maxHitCount from here.
 */
using UnityEngine;
using System.Collections.Generic;
using PicaVoxel;

public class VoxelFractal : MonoBehaviour {

    public int divideFactor = 3;
    public bool useStatic;
    public Transform staticParent;

    private BoxCollider boundHitBox;

    public bool useRigidbody;
    public bool ignoreEdy;
    public int totalColliders;

    public int maxHitCount = 1;

    private float boxSize = 5;

    private Vector3 colliderSize;

    private Vector3 startPos;
    private Vector3 endPos;

    public Exploder exploder;

    public Volume picaVolume;
    private Frame activeFrame;

    public string colliderLayer = "Fractal";
    public string colliderTag = "MapFloor";

    private float voxelRatio = 1;

    public List<BoxCollider> boxColliders = new List<BoxCollider>();

    // Use this for initialization
    void Start () {

        // Overrides any Inspector value; cells pass this volume to the exploder.
        picaVolume = gameObject.GetComponent<Volume>();
        activeFrame = picaVolume.GetCurrentFrame();

        //Get volume hitbox
        boundHitBox = picaVolume.Hitbox;

        //Setup new box collider array
        if (!useStatic) {
            BuildBody();
        } else {
            foreach (Transform t in staticParent) {
                t.GetComponent<ChildHitBox>().SetCustomFractal(this);
            }
        }
	}

    private void BuildBody() {

        //Calculate child collider squares

        //Loop to create particle colliders
        float xAmt = picaVolume.XSize / divideFactor;
        float yAmt = picaVolume.YSize / divideFactor;
        float zAmt = picaVolume.ZSize / divideFactor;
       
        colliderSize = new Vector3(boundHitBox.size.x / divideFactor, boundHitBox.size.y / divideFactor, boundHitBox.size.z / divideFactor);

        // The first cell centre sits half a cell in from the hitbox object's local position, so
        // cells tile from there toward +x, +y, +z.
        startPos = new Vector3((colliderSize.x / 2) + boundHitBox.transform.localPosition.x, (colliderSize.y / 2) + boundHitBox.transform.localPosition.y, (colliderSize.z / 2) + boundHitBox.transform.localPosition.z);

        int cycleCount = 0;

        // Stopping half a cell short of the end keeps float rounding from adding a cell; e.g.
        // size.x 6, divideFactor 3: cell 2, x = 0, 2, 4 (6 is not below 5), centres 1, 3, 5 plus
        // the offset.
        for (float x = 0; x < boundHitBox.size.x - colliderSize.x / 2; x += boundHitBox.size.x / divideFactor) {
            for (float y = 0; y < boundHitBox.size.y - colliderSize.y / 2; y += boundHitBox.size.y / divideFactor) {
                for (float z = 0; z < boundHitBox.size.z - colliderSize.z / 2; z += boundHitBox.size.z / divideFactor) {
                    cycleCount++;
                    Vector3 offsetPos = new Vector3(startPos.x + x, startPos.y + y, startPos.z + z);
            
                    GameObject fractal = new GameObject(cycleCount.ToString());
                   
                    //Set fractal tag
                    fractal.tag = colliderTag;
                   

                    //Set fractal layer
                    fractal.layer = LayerMask.NameToLayer(colliderLayer);

                    fractal.AddComponent<BoxCollider>();

                    boxColliders.Add(fractal.GetComponent<BoxCollider>());

                    fractal.GetComponent<BoxCollider>().size = colliderSize;

                    fractal.AddComponent<ChildHitBox>();
                    fractal.GetComponent<ChildHitBox>().maxHits = maxHitCount;

                    if (ignoreEdy) {
                        fractal.AddComponent<IgnoreEdyCollider>();
                    }

                    // Parenting must precede the cell's first frame, because ChildHitBox.Start
                    // finds its VoxelFractal through transform.parent.
                    fractal.transform.parent = this.transform;

                    fractal.transform.localPosition = offsetPos;
                    fractal.transform.localRotation = Quaternion.identity;
                }
            }
        }
    }

    /// <summary>
    /// Only re-enables colliders; hit counters keep their values, so a re-enabled cell disables
    /// again on its next exploding hit.
    /// </summary>
    public void ResetColliders() {

        foreach (BoxCollider b in boxColliders) {
            b.enabled = true;
        }
    }

    /// <summary>
    /// Static cells call this from SetCustomFractal so ResetColliders covers them too.
    /// </summary>
    public void RegisterCollider(BoxCollider c) {
        boxColliders.Add(c);
    }
}
