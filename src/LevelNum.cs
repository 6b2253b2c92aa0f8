/*
 * Sets this Text to its parent's name, so the label follows the parent's naming; a parent is
 * required.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNum : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//set text to the parent's name
		Text levelNum = gameObject.GetComponent<Text>();
		levelNum.text = gameObject.transform.parent.name.ToString();
	}
}
