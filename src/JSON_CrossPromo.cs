/*
 * Marks a cross-promotion banner object of the gameplay scene, which AdManager shows and hides.
 */
using UnityEngine;

public class JSON_CrossPromo : MonoBehaviour {
}
