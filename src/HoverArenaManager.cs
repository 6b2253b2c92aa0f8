/*
 * Keeps a lazily found scene instance and, when startGameOverride is set, turns GameManager's
 * inGame flag on three seconds after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HoverArenaManager : MonoBehaviour {

	private static HoverArenaManager _Instance;
	public bool startGameOverride;

	void Start () 
	{
		if(startGameOverride)
		{
			StartCoroutine(StartGameOverride());
		}
	}

	public static HoverArenaManager Instance
	{
		get 
		{
			// The scene is searched on first access. Later calls reuse the cached reference.
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<HoverArenaManager>();
			}
			return _Instance;
		}
	}

	IEnumerator StartGameOverride()
	{
		yield return new WaitForSeconds(3f);
		GameManager.I.inGame = true;
	}

}
