/*
 * Check toggles the LensFlares pref between 0 and 1, and Awake creates the pref as 0 if it is
 * absent. Each frame the image shows onSprite when the pref is 1 and the scene's original sprite
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsLensFlares : MonoBehaviour {

	Image sprite;

	public Sprite onSprite;
	Sprite offSprite;

	void Awake()
	{
		if(!PlayerPrefs.HasKey("LensFlares"))
			PlayerPrefs.SetInt("LensFlares", 0);

		sprite = GetComponent<Image>();

		offSprite = sprite.sprite;
	}

	public void Check()
	{
		if(PlayerPrefs.GetInt("LensFlares") == 1){

			PlayerPrefs.SetInt("LensFlares", 0);
		}else{

			PlayerPrefs.SetInt("LensFlares", 1);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(PlayerPrefs.GetInt("LensFlares") == 1)
		{
			if(sprite.sprite != onSprite)
				sprite.sprite = onSprite;

		}else{

			if(sprite.sprite != offSprite)
				sprite.sprite = offSprite;
		}


	}
}
