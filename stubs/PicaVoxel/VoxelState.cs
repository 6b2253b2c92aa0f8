/*
 * Stand-in for the voxel volume package (PicaVoxel): the state of one voxel.
 */
namespace PicaVoxel
{
	public enum VoxelState
	{
		Inactive,
		Active
	}
}
