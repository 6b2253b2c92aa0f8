/*
 * Destroys the whole root object this component sits under, destroyTime seconds after Start.
 */
using System.Collections;
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float destroyTime = 1f;
	

	// Use this for initialization
	void Start () {
		StartCoroutine(DestroyAfterTime());
	}
	
	IEnumerator DestroyAfterTime()
	{
		yield return new WaitForSeconds(destroyTime);
		if(transform.root.gameObject != null)	
		Destroy(transform.root.gameObject);
	}
}
