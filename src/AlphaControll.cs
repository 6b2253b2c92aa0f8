/*
 * Holds a touch button's alpha when idle and when pressed.
 */
using UnityEngine;

[System.Serializable]
public class AlphaControll
{
    public float idleAlpha = 0.5f;
    public float pressedAlpha = 1.0f;
}
