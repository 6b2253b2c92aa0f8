/*
 * Each frame colours the button onColor while quality level 3 is active and offColor otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsHigh : MonoBehaviour {

	Color color;
	ColorBlock colors;

	public Color onColor;
	public Color offColor;

	void Awake()
	{

		colors = GetComponent<Button>().colors;

	}

	// Update is called once per frame
	void Update () {

		if(QualitySettings.GetQualityLevel() == 3)
		{
			colors.normalColor 		= onColor;
			// ColorBlock is a struct, so the edited copy must be assigned back.
			GetComponent<Button>().colors 		= colors;
		}else{
			colors.normalColor 		= offColor;
			GetComponent<Button>().colors 		= colors;
		}



	}
}
