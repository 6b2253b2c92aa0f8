/*
 * At Start gathers this object's direct children. It tags those whose names match the three
 * configured ring names as Ring and sorts them into big, medium and small lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassableRings : MonoBehaviour {
	
	public string ringBigName = "Ring Big Name";
	public string ringMediumName = "Ring Medium Name";
	public string ringSmallName = "Ring Small Name";
	
	public List<Transform> ringObjects = new List<Transform>();
	public List<MeshRenderer> ringRenderers = new List<MeshRenderer>();
	public List<Transform> ringsBig = new List<Transform>();
	public List<Transform> ringsMedium = new List<Transform>();
	public List<Transform> ringsSmall = new List<Transform>();

	
	void Start () {
		InitializeObjects();
	}
	
	void InitializeObjects()
	{
		foreach(Transform t in transform)
		{
			ringObjects.Add(t);
		}
		
		foreach(Transform t in ringObjects)
		{
			if(t.name == ringBigName)
			{
				ringsBig.Add(t);
				// The Ring tag must exist in the project's tag list, or Unity throws when
				// assigning it.
				t.tag = "Ring";
			}
		}
		
		foreach(Transform t in ringObjects)
		{
			if(t.name == ringMediumName)
			{
				ringsMedium.Add(t);
				t.tag = "Ring";
			}
		}
		
		foreach(Transform t in ringObjects)
		{
			if(t.name == ringSmallName)
			{
				ringsSmall.Add(t);
				t.tag = "Ring";
			}
		}
		
		foreach(Transform t in ringObjects)
		{
			// Every child adds an entry, null when it has no MeshRenderer, so indexes line up with
			// ringObjects.
			ringRenderers.Add(t.GetComponent<MeshRenderer>());
		}
	}
	
	void Update () {
		
	}
}
