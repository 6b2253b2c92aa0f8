/*
 * Marks the chosen colour button. Every button whose name matches the passed object gets its
 * Outline enabled, and all the others have theirs disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorOutliner : MonoBehaviour {

  public GameObject[] colorButtons;

	// Use this for initialization
	void Start () {
	
	}
	
  public void ToggleOutline(GameObject g)
  {
    for (int i = 0; i < colorButtons.Length; i++)
    {
      if (g.name == colorButtons[i].name)
      {
        colorButtons[i].GetComponent<Outline>().enabled = true;
      }
      else
        colorButtons[i].GetComponent<Outline>().enabled = false;
    }
  }
}
