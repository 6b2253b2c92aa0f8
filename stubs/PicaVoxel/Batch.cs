/*
 * Stand-in for the voxel volume package (PicaVoxel): the voxels an explosion removed, each with
 * the world position it had.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PicaVoxel
{
	public struct BatchVoxel
	{
		public Voxel Voxel;
		public Vector3 WorldPosition;
	}

	public class Batch : IDisposable
	{
		public List<BatchVoxel> Voxels = new List<BatchVoxel>();

		public void Dispose()
		{
			Voxels.Clear();
		}
	}
}
