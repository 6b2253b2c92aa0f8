/*
 * Every 3 seconds picks a random RGB target. Each frame it eases the shared material colour, its
 * emission for global illumination and the child lights toward that target.
 */
using UnityEngine;

public class LightsShowroom : MonoBehaviour {

	public Material illuminMaterial;
	public GameObject lightsMain;

	private Light[] parentLights;

	float red;
	float green;
	float blue;

	// Use this for initialization
	void Start () {

		parentLights = lightsMain.GetComponentsInChildren<Light>();

		InvokeRepeating("ChangeColors", 3f, 3f);
	}

	void ChangeColors(){

			red = Random.Range(0f, 1f);
			green = Random.Range(0f, 1f);
			blue = Random.Range(0f, 1f);
	}
	
	// Update is called once per frame
	void Update () {

		// Each frame closes deltaTime/3 of the gap, about 0.56% at 60 fps; the targets start at
		// black until the first pick at 3 s.
		Color colo = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime/3), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime/3), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime/3), 1f);

		illuminMaterial.color = colo;

		DynamicGI.SetEmissive(lightsMain.GetComponent<MeshRenderer>(), colo);
	
		if(parentLights.Length > 0) {
			foreach (Light l in parentLights)
			{
				l.color = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime/3), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime/3), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime/3), 1f);
			}
		}
	}
}
