/*
 * Gives scene-wide access to the level menu and saves a chosen level index under the current
 * player's prefix.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuLevels : MonoBehaviour
{
    private static MenuLevels _Instance;
    public Transform levelsParent;

    public static MenuLevels Instance
    {
        get
        {
            // Searches the scene on first use and caches the result; if none is found it searches
            // again on the next call.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MenuLevels>();
            }

            return _Instance;

        }

    }

    // Use this for initialization
    void Start()
    {

    }


    public void SetLevelIndex(int num)
    {
        PlayerPrefs.SetInt(PlayersList.Instance.getPrefsPrefix()+ "PlayingLevelNumber", num);
    }





}
