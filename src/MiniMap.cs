/*
 * Keeps a blip on the minimap for every registered target (an opponent car or a zombie). A blip
 * is a copy of blipPrefab; each LateUpdate it moves to its
 * target's position, and it is removed once the target or the blip is destroyed. The target is
 * handed its blip through the RegisterBlip message, so it can hide the blip when it dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMap : MonoBehaviour {

	public GameObject blipPrefab;

	private List<Transform> blips = new List<Transform>();
	private List<GameObject> targets = new List<GameObject>();

	public void RegisterNewMiniMapBlip(GameObject target)
	{
		GameObject blip = Instantiate(blipPrefab, target.transform.position, Quaternion.identity) as GameObject;
		blips.Add(blip.transform);
		targets.Add(target);
		target.SendMessage("RegisterBlip", blip.transform, SendMessageOptions.DontRequireReceiver);
	}

	void LateUpdate()
	{
		for(int i = blips.Count - 1; i >= 0; i--)
		{
			if(targets[i] == null || blips[i] == null)
			{
				if(blips[i] != null)
				{
					Destroy(blips[i].gameObject);
				}
				blips.RemoveAt(i);
				targets.RemoveAt(i);
			}
			else
			{
				blips[i].position = targets[i].transform.position;
			}
		}
	}
}
