/*
 * Base shake behaviour holding the isShaking flag that subclasses check, plus helpers to set the
 * local x and y to an offset (keeping z) and to stop and reset the transform.
 */
using UnityEngine;

public class GenericShake : MonoBehaviour {

    public bool isShaking;

    public void ApplyShake(Vector2 noise)
    {
        Vector3 pos = transform.localPosition;
        pos.x = noise.x;
        pos.y = noise.y;
        transform.localPosition = pos;
    }

    public void Enable()
    {
        this.isShaking = true;
    }

    public void Disable()
    {
        this.isShaking = false;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

}
