using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton for the gear direction button: ChangeDirection flips GoForward, and Update shows the
/// matching sprite every frame.
/// </summary>
public class GearBoxUI : ALRORIOSingleton<GearBoxUI> {

	public GameObject gearboxButton;
	Image sprite;
	public Sprite forwardSprite;
	public Sprite backwardSprite;
	public bool GoForward = true;

	// Use this for initialization
	void Start () {
		GoForward = true;
		sprite = gearboxButton.GetComponent<Image>();
		// Overwritten with the button's current sprite, so any inspector value for forwardSprite
		// goes unused.
		forwardSprite = sprite.sprite;
	}
	
	// Update is called once per frame
	void Update () {
		if (GoForward) {
			sprite.sprite = forwardSprite;
		}
		else {
			sprite.sprite = backwardSprite;
		}
	}

	public void ChangeDirection () {
		if (GoForward) {
			GoForward = false;
		}
		else {
			GoForward = true;
		}
	}
}
