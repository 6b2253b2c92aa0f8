/*
 * Sits on the root of a tunable car and collects its TuningParts: each part sends AddPart to the
 * root when it starts. TuningHandler looks the selected part up in tp.
 */
using UnityEngine;
using System.Collections.Generic;

public class TuningController : MonoBehaviour {

	public List<TuningPart> tp = new List<TuningPart>();

	public void AddPart(TuningPart part)
	{
		if(!tp.Contains(part))
		{
			tp.Add(part);
		}
	}
}
