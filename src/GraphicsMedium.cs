/*
 * Each frame swaps the image to onSprite while quality level 2 is active, and back to its scene
 * sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsMedium : MonoBehaviour {

	Image sprite;

	public Sprite onSprite;
	Sprite offSprite;

	void Awake()
	{
		sprite = GetComponent<Image>();

		offSprite = sprite.sprite;
	}
	
	// Update is called once per frame
	void Update () {

		if(QualitySettings.GetQualityLevel() == 2)
		{
			if(sprite.sprite != onSprite)
				sprite.sprite = onSprite;

		}else{

			if(sprite.sprite != offSprite)
				sprite.sprite = offSprite;
		}
		

	}
}
