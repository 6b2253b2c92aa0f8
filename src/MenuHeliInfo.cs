/*
 * Shows the Player-tagged vehicle's name, without Unity's (Clone) suffix, and its armor in hits on
 * this object's Text, once at Start and again whenever ChangeVehicleInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHeliInfo : ALRORIOSingleton <MenuHeliInfo> {
	// Use this for initialization
	void Start () 
	{
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		PlayerHealth playerHealth = playerObject.GetComponent<PlayerHealth>();
		// Armor is health divided by damage per hit, rounded to a whole number, so 100 health at
		// 25 per hit shows 4.
		string playerArmor = (playerHealth.currentHealth / playerHealth.damagePerHit).ToString("N0");
		string vehicleName = playerObject.gameObject.name.ToString();
		vehicleName = vehicleName.Replace("(Clone)", string.Empty);
		gameObject.GetComponent<Text>().text = vehicleName + "\n\rHull Armor: " + playerArmor;
	}
	
	public void ChangeVehicleInfo()
	{
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		PlayerHealth playerHealth = playerObject.GetComponent<PlayerHealth>();
		string playerArmor = (playerHealth.currentHealth / playerHealth.damagePerHit).ToString("N0");
		string vehicleName = playerObject.gameObject.name.ToString();
		vehicleName = vehicleName.Replace("(Clone)", string.Empty);
		gameObject.GetComponent<Text>().text = vehicleName + "\n\rHull Armor: " + playerArmor;
	}
}
