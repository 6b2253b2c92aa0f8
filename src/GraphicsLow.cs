/*
 * Each frame colours the button onColor while quality level 1 is active and offColor otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsLow : MonoBehaviour {

	public Color onColor;
	public Color offColor;

	ColorBlock colors;

	Color color;

	void Awake()
	{
		colors = GetComponent<Button>().colors;

	}
	
	// Update is called once per frame
	void Update () {

		if(QualitySettings.GetQualityLevel() == 1)
		{
			colors.normalColor 		= onColor;
			// ColorBlock is a struct; the edited copy takes effect only once it is assigned back.
			GetComponent<Button>().colors 		= colors;
		}else{

			colors.normalColor 		= offColor;
			GetComponent<Button>().colors 		= colors;
		}

	
	}
}
