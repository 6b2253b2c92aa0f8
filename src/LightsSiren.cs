/*
 * Pulses light groups in time patterns taken from Time.time while sirenOn or flashLightsOn is set;
 * lights brighten quickly toward 3 and fade slowly toward 0.
 */
using UnityEngine;


public class LightsSiren : MonoBehaviour {

	public bool sirenOn;
	public bool flashLightsOn;

	public Light[] lightGroup1;
	public Light[] lightGroup2;
	public Light[] headLights;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(sirenOn){

			//Group 1
			if(Mathf.Approximately((int)Time.time%2,0) && Mathf.Approximately((int)(Time.time*20)%3,0))
			{


				foreach(Light l in lightGroup1){
				
					l.intensity = Mathf.Lerp(l.intensity, 3, Time.deltaTime * 50);
				}


			}else{

				foreach(Light l in lightGroup1){

					l.intensity = Mathf.Lerp(l.intensity, 0, Time.deltaTime * 10);
				}
			
				//Group 2
				if(Mathf.Approximately((int)(Time.time*20)%3,0))
				{
					
					foreach(Light l in lightGroup2){
						
						l.intensity = Mathf.Lerp(l.intensity, 3, Time.deltaTime * 50);
					}
					
					
				}else{
					
					foreach(Light l in lightGroup2){
						
						l.intensity = Mathf.Lerp(l.intensity, 0, Time.deltaTime * 10);
					}
				}
			
			}

				// Headlights come on for 0.1 s once every 4 s, when (int)(t * 10) is a multiple of
				// 40.
				if(Mathf.Approximately((int)(Time.time*10)%40,0))
				{
				
					foreach(Light l in headLights){
					
					l.intensity = Mathf.Lerp(l.intensity, 3, Time.deltaTime * 50);
					}
				
					
				}else{
				
					foreach(Light l in headLights){
					
						l.intensity = Mathf.Lerp(l.intensity, 0, Time.deltaTime * 10);
					}
			}
			



		}

		if(flashLightsOn){

			if(Mathf.Approximately((int)(Time.time*20)%2,0))
			{
				// Brightens only on slot multiples of 20, once per second; other even slots leave
				// intensity unchanged.
				if(Mathf.Approximately((int)(Time.time*20)%20,0)){
					foreach(Light l in lightGroup1){
						
						l.intensity = Mathf.Lerp(l.intensity, 3, Time.deltaTime * 50);
					}
				}
				
			}else{
				
				foreach(Light l in lightGroup1){
					
					l.intensity = Mathf.Lerp(l.intensity, 0, Time.deltaTime * 10);
				}

			}

		}


	}
}
