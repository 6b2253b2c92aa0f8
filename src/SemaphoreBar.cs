/*
 * Holds start light sprites and sounds; Start points currentlight at this object's Image,
 * replacing any inspector value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SemaphoreBar : MonoBehaviour {
	
	public Sprite nolight;
	public Sprite onelight;
	public Sprite twolights;
	public Sprite threelights;
	public Image currentlight;
	public AudioSource semaphoreWarm;	
	public AudioSource semaphoreGo;
	
	void Start () {
		
		   currentlight = gameObject.GetComponent<Image>();
	}
	
}
