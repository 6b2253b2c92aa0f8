/*
 * On Start, caches the PicaVoxel volume on this object and its current frame, then iterates that
 * frame's voxels.
 */
using UnityEngine;
using PicaVoxel;

public class VoxelColliderBox : MonoBehaviour {

  Volume picaVolume;
  Frame activeFrame;

	void Start () {

    picaVolume = gameObject.GetComponent<Volume>();
    activeFrame = picaVolume.GetCurrentFrame();

    foreach (Voxel voxel in activeFrame.Voxels)
    {
    }

  }

	void Update () {
	
	}
}
