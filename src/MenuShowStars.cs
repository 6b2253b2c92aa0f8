/*
 * Holds four inspector-assigned star sprites; its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuShowStars : MonoBehaviour {
	
	public Sprite nostars;
	public Sprite onestar;
	public Sprite twostars;
	public Sprite threestars;
	
	void Start () {
		
	}
	
}
