/*
 * Carves voxels out of PicaVoxel volumes within ExplosionRadius of this object, throws each
 * removed voxel out as a particle and reports how many were removed. Start caches every object
 * tagged PicaVoxelVolume and any VoxelDamageManager on the parent. Explode works on one given
 * Volume or on that cached list and reports to the parent manager. ExplodeOneVolume works on one
 * object's Volume and reports to evp, which SetEnemyVoxelPart sets.
 */
using UnityEngine;
using PicaVoxel;
using UnityEngine.UI;

namespace PicaVoxel
{
	[AddComponentMenu("PicaVoxel/Utilities/Exploder")]
	public class Exploder : MonoBehaviour
	{
		public enum ExplodeValueFilterOperation 
		{ 
			LessThan, 
			LessThanOrEqualTo, 
			EqualTo, 
			GreaterThanOrEqualTo, 
			GreaterThan 
		}
		
		public enum ExplodeTargets 
		{
			All, 
			AllButSelf, 
			SelfOnly
		}
		
		public ExplodeTargets ExplodeTarget;
		
		public float ExplosionRadius = 2.0f;
		public float ParticleVelocity = 2.0f;
		public int ValueFilter;
		public ExplodeValueFilterOperation ValueFilterOperation = ExplodeValueFilterOperation.GreaterThanOrEqualTo;
		private GameObject[] voxelVolumes;
		private VoxelDamageManager vdm;
		public EnemyVoxelPart evp;
		public bool isMobile = true;
		private int explodeCount = 0;

		void Start()
		{
			// The list is filled once, so volumes tagged after Start are never reached by Explode
			// without a Volume argument.
			voxelVolumes = GameObject.FindGameObjectsWithTag("PicaVoxelVolume"); 

			if(transform.parent.GetComponent<VoxelDamageManager>() != null)
			{
				vdm = transform.parent.GetComponent<VoxelDamageManager>();
			}
		}
		public void Explode()
		{
			Explode(Vector3.zero);
		}
		
		public void Explode(Vector3 additionalVelocity, Volume v = null)
		{
			if (v != null)
			{
				Vector3 closestPoint = v.Hitbox.ClosestPointOnBounds(transform.position);
				
				// A volume is hit when the nearest point of its hitbox bounds is within the radius
				// or when the blast centre sits inside one of its voxels.
				if (Vector3.Distance(transform.position, closestPoint) <= ExplosionRadius || v.GetVoxelAtWorldPosition(transform.position) != null)
				{
					Batch b = v.Explode(transform.position, ExplosionRadius, ValueFilter, ValueFilterOperation);
					
					if (b.Voxels.Count > 0 && VoxelParticleSystem.Instance != null)
					{
						// The first batch that removes voxels only increments explodeCount, so the
						// manager hears only of the second and later batches.
						if (explodeCount > 0 && vdm != null)
						{
							vdm.UpdateChunks(b.Voxels.Count, v.gameObject);
						}
						explodeCount++;

						VoxelParticleSystem.Instance.SpawnBatch(b, delegate(Vector3 pos)
						{
							// The voxel's offset from the blast centre, jittered by up to one
							// unit, is scaled by a random factor within one of ParticleVelocity;
							// with 2, the factor is 1 to 3.
							return ((pos + Random.insideUnitSphere - this.transform.position) * Random.Range(ParticleVelocity - 1f, ParticleVelocity + 1f)) + additionalVelocity;
						});
					}

					b.Dispose();
				}
			}
			else
			{
				foreach (GameObject g in voxelVolumes)
				{
					Volume vol = g.GetComponent<Volume>();
					
					if (vol == null)
						continue;
					
					Vector3 closestPoint = vol.Hitbox.ClosestPointOnBounds(transform.position);
	
					// This uses the same hit test as the single-volume path, inverted to skip a
					// volume.
					if (Vector3.Distance(transform.position, closestPoint) > ExplosionRadius && vol.GetVoxelAtWorldPosition(transform.position) == null)
						continue;
	
						Batch b = vol.Explode(transform.position, ExplosionRadius, ValueFilter, ValueFilterOperation);
						
						if (b.Voxels.Count > 0 && VoxelParticleSystem.Instance != null)
						{
						if (explodeCount > 0 && vdm != null)
							{
							vdm.UpdateChunks(b.Voxels.Count, g);
							}
						explodeCount++;	
						
						VoxelParticleSystem.Instance.SpawnBatch(b, delegate(Vector3 pos)
							{
							return ((pos + Random.insideUnitSphere - this.transform.position) * Random.Range(ParticleVelocity - 1f, ParticleVelocity + 1f)) + additionalVelocity;
							});
						}
						
						b.Dispose();
				}
			}
		}

		public void ExplodeOneVolume(GameObject g)
		{
			Volume volume = null;
			
			if (g.GetComponent<Volume> () != null) 
			{
				volume = g.GetComponent<Volume> ();
			} 
			// A Volume on the root object replaces one found on g itself.
			if (g.transform.root.gameObject.GetComponent<Volume> () != null)
			{
				volume = g.transform.root.gameObject.GetComponent<Volume> ();
			}

			Vector3 closestPoint = volume.Hitbox.ClosestPointOnBounds(transform.position);

			if (Vector3.Distance(transform.position, closestPoint) <= ExplosionRadius || volume.GetVoxelAtWorldPosition(transform.position) != null)
			{
				Batch b = volume.Explode(transform.position, ExplosionRadius, ValueFilter, ValueFilterOperation);

				if (b.Voxels.Count > 0 && VoxelParticleSystem.Instance != null)
				{
					// evp gets every batch's count with no explodeCount check, and these particles
					// get no additional velocity.
					if (evp != null) {
						evp.UpdateDamage (b.Voxels.Count);
					}

					explodeCount++;
					
					VoxelParticleSystem.Instance.SpawnBatch(b, delegate(Vector3 pos)
					{
						return ((pos + Random.insideUnitSphere - this.transform.position) * Random.Range(ParticleVelocity - 1f, ParticleVelocity + 1f));
					});
				}
				b.Dispose();
			}
		}

		public void SetEnemyVoxelPart(GameObject g)
		{
			evp = g.GetComponent<EnemyVoxelPart>();
		}
	}
}
