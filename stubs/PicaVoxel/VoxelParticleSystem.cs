/*
 * Stand-in for the voxel volume package (PicaVoxel): the particle system that throws exploded
 * voxels out. Instance is the enabled one in the scene. A spawned batch gets one velocity per
 * voxel from the given function; nothing is drawn.
 */
using System;
using UnityEngine;

namespace PicaVoxel
{
	public class VoxelParticleSystem : MonoBehaviour
	{
		public static VoxelParticleSystem Instance;

		void OnEnable()
		{
			Instance = this;
		}

		void OnDisable()
		{
			if (Instance == this)
				Instance = null;
		}

		public void SpawnBatch(Batch batch, Func<Vector3, Vector3> velocityFn)
		{
			foreach (BatchVoxel voxel in batch.Voxels)
			{
				velocityFn(voxel.WorldPosition);
			}
		}
	}
}
