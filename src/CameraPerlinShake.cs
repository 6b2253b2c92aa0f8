/*
 * ShakeBaby sets isShaking for a given number of seconds through a coroutine, replacing a shake
 * still running; meanwhile Update sets a Perlin-noise offset on the local position each frame.
 */
using UnityEngine;
using System.Collections;

public class CameraPerlinShake : GenericShake
{

    public float magnitude = 2.0f; // Min and Max noise offsets
    public float frequency = 10.0f; // Frequency in Hz

    private Coroutine shake;

    void Update()
    {
        if (isShaking)
        {
            ApplyShake(PerlinShake());
        }
    }

    public Vector2 PerlinShake()
    {
        Vector2 origin;
        float cycleTime = Time.time * frequency;
        // Clamped to 0..1 then centred, so each axis ends within ±magnitude/2, e.g. ±1 for
        // magnitude 2.
        origin.x = Mathf.Clamp01(Mathf.PerlinNoise(cycleTime, 0)) - 0.5f;
        origin.y = Mathf.Clamp01(Mathf.PerlinNoise(0, cycleTime)) - 0.5f;
        origin *= magnitude;
        return (origin);
    }

    public void ShakeBaby(float duration)
    {
        if (shake != null) StopCoroutine(shake);
        shake = StartCoroutine(ShakeCam(duration));
    }

    IEnumerator ShakeCam(float dur)
    {
        isShaking = true;
        yield return new WaitForSeconds(dur);
        isShaking = false;
    }
}
