/*
 * Each frame picks a star sprite for this Image from the Player-tagged object's current health:
 * above 67 three stars, above 34 two, otherwise one, so 50 health shows two.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBar : MonoBehaviour {
	
	public Sprite nostars;
	public Sprite onestar;
	public Sprite twostars;
	public Sprite threestars;
	
	private GameObject playerCar;
	private float playerHealth;
	private Image currentStars;
	
	void Start () {
		
		   playerCar = GameObject.FindGameObjectWithTag("Player");
		   currentStars = gameObject.GetComponent<Image>();
	}
	
	void Update () 
	{
		playerHealth = playerCar.GetComponent<PlayerHealth>().currentHealth;
		
		if(playerHealth > 67)
		{
			currentStars.sprite = threestars;
		}
		else if(playerHealth>34 && playerHealth <= 67)
		{
			currentStars.sprite = twostars;
		}
		else if(playerHealth <= 34)
		{
			currentStars.sprite = onestar;		
		}
	}
}
