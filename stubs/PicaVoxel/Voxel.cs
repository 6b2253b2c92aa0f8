/*
 * Stand-in for the voxel volume package (PicaVoxel): one voxel of a frame, with its state, colour
 * and value (a number the explosions filter on).
 */
using System;
using UnityEngine;

namespace PicaVoxel
{
	[Serializable]
	public struct Voxel
	{
		public VoxelState State;
		public Color Color;
		public byte Value;

		public bool Active
		{
			get { return State == VoxelState.Active; }
		}
	}
}
