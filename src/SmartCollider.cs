/*
 * One second after start, copies the mesh of a chosen chunk under chunkContainer into this
 * object's MeshCollider: the second child when isFront is set, otherwise the first.
 */
using UnityEngine;
using System.Collections;

public class SmartCollider : MonoBehaviour {

	public GameObject chunkContainer;
	public GameObject activeChunk;
	private MeshCollider mCollider;
	public bool isFront;
	// Use this for initialization
	void Start () {
		mCollider = gameObject.GetComponent<MeshCollider>();
		StartCoroutine(SetUpMeshData());
    }

	IEnumerator SetUpMeshData()
	{
		yield return new WaitForSeconds(1);
		int childcount = 1;
		foreach(Transform c in chunkContainer.transform)
		{
			if(isFront && childcount == 2)
			{
				activeChunk = c.gameObject;
			}

			if(childcount == 1 && !isFront)
			{
				activeChunk = c.gameObject;
			}

			childcount++;
		}

		MeshFilter mf = activeChunk.GetComponent<MeshFilter>();
		// Clearing the shared mesh before assigning it makes the collider take the mesh again,
		// even if that same mesh was set before.
		mCollider.sharedMesh = null;
		mf.sharedMesh.RecalculateBounds();
		mCollider.sharedMesh = mf.sharedMesh;
	}
}
