/*
 * Shows one car bumper at a time in a showroom, cycling through bumperObjects with wrap-around and
 * updating the price label. Start turns on one button set and turns off the other depending on
 * isEnabled. When bumpers are used, it also restores the player's saved bumper index from
 * PlayerPrefs. SpawnBumper destroys any previous bumper before creating the next, so only one
 * exists at a time, and adds ShowroomRotate to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddonsManager : MonoBehaviour {

    private static AddonsManager _Instance;

    public bool isEnabled;
    public GameObject[] enabledButtons;
    public GameObject[] disabledButtons;

    [Header("Bumpers (Cars)")]
    public bool useBumpers;
    public int bumperIndex;
    public List<Bumpers> bumperObjects = new List<Bumpers>();
    public Text bumperPriceLabel;
    GameObject activeBumper;
    public Transform bumperSpawnPosition;

    public static AddonsManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<AddonsManager>();
            }

            return _Instance;
        }
    }

    void Start () {
        if (isEnabled) {
            foreach (GameObject eb in enabledButtons) {
                eb.SetActive(true);
            }
            foreach (GameObject db in disabledButtons) {
                db.SetActive(false);
            }

            //Player-Bumper Customization
            if (useBumpers && PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_playerBumperIndex") > 0) {
                bumperIndex = PlayerPrefs.GetInt(PlayersList.Instance.getPrefsPrefix() + "_playerBumperIndex");
            }
        }
        else
        {
            foreach (GameObject eb in enabledButtons)
            {
                eb.SetActive(false);
            }
            foreach (GameObject db in disabledButtons)
            {
                db.SetActive(true);
            }
        }
    }

    public void SpawnBumper() {
        if (activeBumper != null) {
            Destroy(activeBumper);
        }
        // bumperIndex must be within bumperObjects, including a restored saved index, or this
        // indexing throws.
        activeBumper = Instantiate(bumperObjects[bumperIndex].bumperPrefab, bumperSpawnPosition.position, bumperSpawnPosition.rotation) as GameObject;
        activeBumper.AddComponent<ShowroomRotate>();

        // Example: a price of 250 shows as $250.
        bumperPriceLabel.text = "$" + bumperObjects[bumperIndex].bumperPrice.ToString();
    }
    public void DestroyBumper() {
        if (activeBumper != null) {
            Destroy(activeBumper);
        }
    }   

    public void IncreaseItemIndex() {
        if (useBumpers) {
            bumperIndex++;
            // Wraps forward: with 3 bumpers, index 2 goes to 0.
            if (bumperIndex >= bumperObjects.Count) {
                bumperIndex = 0;
            }
            SpawnBumper();
        }
    }
    public void DecreaseItemIndex() {
        if (useBumpers) {
            bumperIndex--;
            // Wraps back: with 3 bumpers, index 0 goes to 2.
            if (bumperIndex < 0) {
                bumperIndex = (bumperObjects.Count - 1);
            }
            SpawnBumper();
        }
    }
}

/// <summary>
/// Serializable so the list can be edited in the Inspector, pairing each bumper prefab with its
/// price.
/// </summary>
[System.Serializable]
public class Bumpers {
    public GameObject bumperPrefab;

    public int bumperPrice;
}
