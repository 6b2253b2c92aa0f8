/*
 * Opens the voxel editor. It saves the vehicle index picked in the shop under editingVehicleIndex,
 * shows an interstitial ad, then loads build scene 1 one second later.
 */
using UnityEngine;
using System.Collections;

public class EditorMenuHelper : MonoBehaviour {

  public void LoadVoxelEditor ()
    {
        SetEditingVehicleIndex();    
        StartCoroutine(LoadSceneDelayed());
    }

  IEnumerator LoadSceneDelayed ()
  {
    //Ad Implementtion
    AdManager.I.DisplayInterstitial();
    yield return new WaitForSeconds(1);
    UnityEngine.SceneManagement.SceneManager.LoadScene(1);

  
  }

  public void SetEditingVehicleIndex ()
  {
    // activePlayerIndexes maps the shop's active slot to a vehicle index; ToggleButtonsTankMode
    // reads the saved key on the editor side.
    int editingVehicleIndex = PlayersList.Instance.activePlayerIndexes[ShopManager.Instance.activePlayerIndex];

    Debug.Log("Setting editingVehicleIndex to: " + editingVehicleIndex + ", activePlayerIndex:" + ShopManager.Instance.activePlayerIndex);
    PlayerPrefs.SetInt("editingVehicleIndex", editingVehicleIndex);
  }
}
