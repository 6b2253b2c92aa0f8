/*
 * Stand-in for the vehicle physics package (EVP): the damage component with the settings the game
 * writes. It deforms nothing, so RepairReset has nothing to restore.
 */
using UnityEngine;

namespace EVP
{
	public class VehicleDamage : MonoBehaviour
	{
		public MeshFilter[] meshes = new MeshFilter[0];
		public float minVelocity = 1f;

		public void RepairReset(int steps)
		{
		}
	}
}
