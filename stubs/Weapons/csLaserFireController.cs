/*
 * Stand-in for the weapon pack (cs*): the laser weapon. Each Update its ContinueLaser beams are
 * active exactly while firing is set.
 */
using UnityEngine;

public class csLaserFireController : MonoBehaviour {

	public bool firing;
	public csLaser_ContinueFiring[] ContinueLaser = new csLaser_ContinueFiring[0];

	void Update () {
		foreach (csLaser_ContinueFiring laser in ContinueLaser) {
			laser.gameObject.SetActive(firing);
		}
	}
}
