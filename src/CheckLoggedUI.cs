/*
 * Holds references to three menu objects and a showroom flag as public fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckLoggedUI : MonoBehaviour
{
    public GameObject currentMenu;
    public GameObject nextMenu;
	public GameObject notLoggedMenu;

    public bool showShowroom;

    public void CheckSignStatusAndLoadMenu()
    {
    }
}
