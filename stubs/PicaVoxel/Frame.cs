/*
 * Stand-in for the voxel volume package (PicaVoxel): a frame, the grid of XSize x YSize x ZSize
 * voxels of a volume, stored x fastest, then y, then z. It builds no meshes, so creating and
 * updating its chunks does nothing.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace PicaVoxel
{
	[Serializable]
	public class Frame
	{
		public int XSize;
		public int YSize;
		public int ZSize;
		public Voxel[] Voxels;

		public int CountVoxels()
		{
			int count = 0;
			foreach (Voxel voxel in Voxels)
			{
				if (voxel.Active)
					count++;
			}
			return count;
		}

		/// <summary>
		/// The three sizes as 32-bit integers, then for each voxel its state, value and colour as
		/// red, green, blue and alpha bytes, all gzip-compressed.
		/// </summary>
		public byte[] ToCompressedByteArray()
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (GZipStream zip = new GZipStream(output, CompressionLevel.Optimal))
				using (BinaryWriter writer = new BinaryWriter(zip))
				{
					writer.Write(XSize);
					writer.Write(YSize);
					writer.Write(ZSize);
					foreach (Voxel voxel in Voxels)
					{
						writer.Write((byte)voxel.State);
						writer.Write(voxel.Value);
						writer.Write(ColorByte(voxel.Color.r));
						writer.Write(ColorByte(voxel.Color.g));
						writer.Write(ColorByte(voxel.Color.b));
						writer.Write(ColorByte(voxel.Color.a));
					}
				}
				return output.ToArray();
			}
		}

		public void CreateChunks()
		{
		}

		public void UpdateChunks(bool immediate)
		{
		}

		static byte ColorByte(float channel)
		{
			return (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);
		}
	}
}
