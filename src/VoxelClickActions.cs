/*
 * Edits the editor's voxel volume from a ray. Each method steps along the ray 0.05 units at a time
 * for up to 50 units, reading vem.eoVolume until a point falls inside an active voxel. It then
 * adds, removes or recolours there and rebuilds voxelFrameToEdit's meshes, which
 * VoxelEditorManager.Awake assigns.
 */
using UnityEngine;
using PicaVoxel;

public class VoxelClickActions : MonoBehaviour {

    public LeanTapActions lta;
    public VoxelEditorManager vem;

    public Frame voxelFrameToEdit;
    public Volume voxelVolumeToEdit;

    public Color activeVoxelColor;

    private byte[] voxelBytesPrefs;

    // Use this for initialization
    void Awake() {
    }

    /// <summary>
    /// addVoxel 0 adds, 1 removes and 2 paints, matching the order of
    /// VoxelEditorManager.ClickAction; any other value marches the whole ray and changes nothing.
    /// </summary>
    public void AddVoxelToPosition(Ray r, int addVoxel) {
        bool hitFound = false;

        Volume vx = vem.eoVolume;

        // Marches 1000 steps; the first step whose point is inside an active voxel decides the
        // edit, and points outside the volume return null and are passed over.
        for (float f = 0; f < 50; f += 0.05f) {
            Voxel? v = vx.GetVoxelAtWorldPosition(r.GetPoint(f));
            if (v != null) {
                if (v.Value.Active) {
                    if (addVoxel == 0) {
                        //ADD VOXEL-----------------

                        //Place voxel at position
                        Vector3 buildPos = r.GetPoint(f - 0.05f);

                        Voxel? vox = vx.GetVoxelAtWorldPosition(buildPos);
                        if (vox != null) {
                            if (!vox.Value.Active) {
                                vx.SetVoxelAtWorldPosition(buildPos, new Voxel {
                                    State = VoxelState.Active, Color = activeVoxelColor, Value = 128
                                });
                            }
                        }

                        hitFound = true;
                        // Rebuilds the frame meshes so the added or recoloured voxel shows;
                        // removal uses UpdateChunks(true) instead.
                        voxelFrameToEdit.CreateChunks();
                        break;
                    }
                    if (addVoxel == 1) {
                        //REMOVE------------

                        //Remove the voxel
                        Vector3 buildPos = r.GetPoint(f);

                        Voxel? vox = vem.eoVolume.GetVoxelAtWorldPosition(buildPos);
                        if (vox != null) {
                            if (vox.Value.Active) {
                                vem.eoVolume.SetVoxelStateAtWorldPosition(buildPos, VoxelState.Inactive);
                            }
                        }

                        hitFound = true;
                        voxelFrameToEdit.UpdateChunks(true);
                        break;
                    }
                    if (addVoxel == 2) {
                        //PAINT ----------------

                        Vector3 buildPos = r.GetPoint(f);

                        Voxel? vox = vx.GetVoxelAtWorldPosition(buildPos);
                        if (vox != null) {
                            if (vox.Value.Active) {
								vx.SetVoxelAtWorldPosition(buildPos, new Voxel {
									State = VoxelState.Active, Color = activeVoxelColor, Value = 128
								});
							}
                        }

                        hitFound = true;
                        voxelFrameToEdit.CreateChunks();
                        break;
                    }
                }
            }
            if (hitFound == true) {
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first ray point inside an active voxel, or (0, 0, 0) when none lies within 50
    /// units.
    /// </summary>
    public Vector3 FindVoxelVector(Ray r) {
        bool hitFound = false;

        Volume vx = vem.eoVolume;

        Vector3 buildPos = new Vector3(0, 0, 0);

        for (float f = 0; f < 50; f += 0.05f) {
            Voxel? v = vx.GetVoxelAtWorldPosition(r.GetPoint(f));
            if (v != null) {
                if (v.Value.Active) {
                    hitFound = true;
   
                    //Check for hit
                    buildPos = r.GetPoint(f);
                    break;
                }
            }
        }

        return buildPos;
    }

    public void FindVoxelLine(Vector3 start, Vector3 end) {
        // Ray normalises its direction, so the march always covers 50 units from start whatever
        // the distance to end.
        Ray r = new Ray(start, end - start);

        bool hitFound = false;

        Volume vx = vem.eoVolume;

        Vector3 buildPos = new Vector3(0, 0, 0);

        // The loop has no break, so every step inside an active voxel is recoloured and triggers
        // CreateChunks and a log line, not just the first.
        for (float f = 0; f < 50; f += 0.05f) {
            Voxel? v = vx.GetVoxelAtWorldPosition(r.GetPoint(f));
            if (v != null) {
                if (v.Value.Active) {
                    hitFound = true;

                    //Check for hit
                    buildPos = r.GetPoint(f);

                    Voxel? vox = vx.GetVoxelAtWorldPosition(buildPos);
                    if (vox != null) {
                        if (vox.Value.Active) {
                            vx.SetVoxelAtWorldPosition(buildPos, new Voxel {
                                State = VoxelState.Active, Color = activeVoxelColor, Value = 128
                            });
                        }
                    }

                    hitFound = true;
                    voxelFrameToEdit.CreateChunks();

                    Debug.Log("buildPos:" + buildPos);
                }
            }
        }
    }
}
