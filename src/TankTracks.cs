/*
 * Scrolls a track texture on the material at materialIndex while the vehicle moves faster than 0.5
 * either way, so the tracks appear to turn.
 */
using UnityEngine;

public class TankTracks : MonoBehaviour {

	public int materialIndex;
	public Vector2 uvAnimationRateForward = new Vector2( 1.0f, 0.0f );
	public Vector2 uvAnimationRateBackward = new Vector2( -1.0f, 0.0f );
	public string textureName = "_MainTex";
	public float animationSpeed = 0.1f;

	public EVP.VehicleController vc;
	Vector2 uvOffset = Vector2.zero;

	void LateUpdate()
	{
		if (GetComponent<Renderer> ().enabled) {
			
			if (vc.speed > 0.5 ) {
				// With the default rate (1,0) and speed 0.1, the offset grows by 0.1 per second.
				uvOffset += ( uvAnimationRateForward * Time.deltaTime * animationSpeed);
				GetComponent<Renderer> ().materials[materialIndex].SetTextureOffset( textureName, uvOffset );
			}
			if (vc.speed < -0.5) {
				uvOffset += ( uvAnimationRateBackward * Time.deltaTime * animationSpeed);
				GetComponent<Renderer> ().materials[materialIndex].SetTextureOffset( textureName, uvOffset );
			}
		}
	}


}
