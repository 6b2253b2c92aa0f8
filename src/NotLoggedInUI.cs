/*
 * Stores a return menu and a showroom flag that defaults to on.
 */
using UnityEngine;

public class NotLoggedInUI : MonoBehaviour
{
    public GameObject lastMenu;

    public bool showShowroom = true;
}
