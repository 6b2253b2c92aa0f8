/*
 * A pair of buttons that pick keypad or accelerometer steering. Check stores the choice in the
 * ControllerType pref as 0 or 1 and tells the player car, if one is present. Update then shows
 * enabledTexture on the button whose type matches the pref and the original sprite on the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerType : MonoBehaviour {
	public enum controllerType
	{
		keypad,
		accelerometer
	}

	public controllerType _controllerType;
	public Sprite enabledTexture;

	Sprite defaultTexture;

	Image sprite;

	void Awake()
	{
		// The sprite set in the scene is kept as the unselected look.
		defaultTexture = GetComponent<Image>().sprite;

		sprite = GetComponent<Image>();
	}

	public void Check()
	{

		if(_controllerType == controllerType.keypad)
		{
			PlayerPrefs.SetInt("ControllerType", 0);

			if(GameObject.FindGameObjectWithTag("Player"))
				GameObject.FindGameObjectWithTag("Player").SendMessage("DisableAccelerometer", SendMessageOptions.DontRequireReceiver);
		}

		if(_controllerType == controllerType.accelerometer)
		{
			PlayerPrefs.SetInt("ControllerType", 1);

			if(GameObject.FindGameObjectWithTag("Player"))
				GameObject.FindGameObjectWithTag("Player").SendMessage("EnableAccelerometer", SendMessageOptions.DontRequireReceiver);
		}
		
	}

	void Update()
	{
		// GetInt returns 0 when the pref is missing, so keypad shows as chosen by default.
		if(PlayerPrefs.GetInt("ControllerType") == 0 && _controllerType == controllerType.keypad && sprite.sprite != enabledTexture)
			sprite.sprite = enabledTexture;

		if(PlayerPrefs.GetInt("ControllerType") == 1 && _controllerType == controllerType.keypad && sprite.sprite != defaultTexture)
			sprite.sprite = defaultTexture;

		if(PlayerPrefs.GetInt("ControllerType") == 1 && _controllerType == controllerType.accelerometer && sprite.sprite != enabledTexture)
			sprite.sprite = enabledTexture;

		if(PlayerPrefs.GetInt("ControllerType") == 0 && _controllerType == controllerType.accelerometer && sprite.sprite != defaultTexture)
			sprite.sprite = defaultTexture;

	}
}
