/*
 * Stand-in for the voxel volume package (PicaVoxel): a volume, a grid of XSize x YSize x ZSize
 * voxels of VoxelSize world units, centred on its transform. On Awake a volume with no frame gets
 * one filled with active voxels of value 128; the voxels it has then are what Rebuild restores.
 * Awake also makes the Hitbox, a trigger box on a child object that covers the grid. World
 * positions are mapped to voxels through the transform, so the volume may be moved, turned and
 * scaled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PicaVoxel
{
	public class Volume : MonoBehaviour
	{
		public int XSize = 16;
		public int YSize = 16;
		public int ZSize = 16;
		public float VoxelSize = 0.1f;

		public List<Frame> Frames = new List<Frame>();
		public BoxCollider Hitbox;

		Voxel[] originalVoxels;

		void Awake()
		{
			if (Frames.Count == 0)
			{
				Frame frame = new Frame { XSize = XSize, YSize = YSize, ZSize = ZSize, Voxels = new Voxel[XSize * YSize * ZSize] };
				for (int i = 0; i < frame.Voxels.Length; i++)
				{
					frame.Voxels[i] = new Voxel { State = VoxelState.Active, Color = Color.white, Value = 128 };
				}
				Frames.Add(frame);
			}

			if (originalVoxels == null)
				originalVoxels = (Voxel[])Frames[0].Voxels.Clone();

			if (Hitbox == null)
			{
				GameObject box = new GameObject("Hitbox");
				box.transform.SetParent(transform);
				box.transform.localPosition = -Pivot();
				box.transform.localRotation = Quaternion.identity;
				box.transform.localScale = Vector3.one;

				Hitbox = box.AddComponent<BoxCollider>();
				Hitbox.size = new Vector3(XSize, YSize, ZSize) * VoxelSize;
				Hitbox.center = Hitbox.size / 2f;
				Hitbox.isTrigger = true;
			}
		}

		public Frame GetCurrentFrame()
		{
			return Frames[0];
		}

		public Voxel? GetVoxelAtWorldPosition(Vector3 position)
		{
			int index = IndexAtWorldPosition(position);
			if (index < 0)
				return null;

			return GetCurrentFrame().Voxels[index];
		}

		public void SetVoxelAtWorldPosition(Vector3 position, Voxel voxel)
		{
			int index = IndexAtWorldPosition(position);
			if (index >= 0)
				GetCurrentFrame().Voxels[index] = voxel;
		}

		public void SetVoxelStateAtWorldPosition(Vector3 position, VoxelState state)
		{
			int index = IndexAtWorldPosition(position);
			if (index >= 0)
				GetCurrentFrame().Voxels[index].State = state;
		}

		/// <summary>
		/// Deactivates every active voxel whose centre lies within radius of position (in world
		/// units) and whose Value compares with valueFilter by filterOperation, e.g. Value >=
		/// valueFilter for GreaterThanOrEqualTo, and returns them with their world positions.
		/// </summary>
		public Batch Explode(Vector3 position, float radius, int valueFilter, Exploder.ExplodeValueFilterOperation filterOperation)
		{
			Batch batch = new Batch();
			Frame frame = GetCurrentFrame();

			// The transform is affine, so each voxel centre is the first one plus whole steps along
			// the three grid axes.
			Vector3 origin = transform.TransformPoint(LocalCentre(0, 0, 0));
			Vector3 stepX = transform.TransformPoint(LocalCentre(1, 0, 0)) - origin;
			Vector3 stepY = transform.TransformPoint(LocalCentre(0, 1, 0)) - origin;
			Vector3 stepZ = transform.TransformPoint(LocalCentre(0, 0, 1)) - origin;

			for (int z = 0; z < frame.ZSize; z++)
			{
				for (int y = 0; y < frame.YSize; y++)
				{
					for (int x = 0; x < frame.XSize; x++)
					{
						int index = x + frame.XSize * (y + frame.YSize * z);
						Voxel voxel = frame.Voxels[index];
						if (!voxel.Active || !PassesFilter(voxel.Value, valueFilter, filterOperation))
							continue;

						Vector3 worldPosition = origin + stepX * x + stepY * y + stepZ * z;
						if (Vector3.Distance(worldPosition, position) > radius)
							continue;

						frame.Voxels[index].State = VoxelState.Inactive;
						batch.Voxels.Add(new BatchVoxel { Voxel = voxel, WorldPosition = worldPosition });
					}
				}
			}

			return batch;
		}

		public void Rebuild()
		{
			Array.Copy(originalVoxels, GetCurrentFrame().Voxels, originalVoxels.Length);
		}

		static bool PassesFilter(int value, int filter, Exploder.ExplodeValueFilterOperation operation)
		{
			switch (operation)
			{
				case Exploder.ExplodeValueFilterOperation.LessThan:
					return value < filter;
				case Exploder.ExplodeValueFilterOperation.LessThanOrEqualTo:
					return value <= filter;
				case Exploder.ExplodeValueFilterOperation.EqualTo:
					return value == filter;
				case Exploder.ExplodeValueFilterOperation.GreaterThanOrEqualTo:
					return value >= filter;
				default:
					return value > filter;
			}
		}

		// The offset from the grid's lowest corner to its centre, where the transform sits.
		Vector3 Pivot()
		{
			return new Vector3(XSize, YSize, ZSize) * VoxelSize / 2f;
		}

		Vector3 LocalCentre(int x, int y, int z)
		{
			return new Vector3(x + 0.5f, y + 0.5f, z + 0.5f) * VoxelSize - Pivot();
		}

		int IndexAtWorldPosition(Vector3 position)
		{
			Frame frame = GetCurrentFrame();
			Vector3 grid = (transform.InverseTransformPoint(position) + Pivot()) / VoxelSize;
			int x = (int)Math.Floor(grid.x);
			int y = (int)Math.Floor(grid.y);
			int z = (int)Math.Floor(grid.z);

			if (x < 0 || y < 0 || z < 0 || x >= frame.XSize || y >= frame.YSize || z >= frame.ZSize)
				return -1;

			return x + frame.XSize * (y + frame.YSize * z);
		}
	}
}
