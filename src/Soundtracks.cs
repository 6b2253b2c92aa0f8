/*
 * Marks an AudioSource as music, which the level intro and the end of the game leave playing.
 */
using UnityEngine;

public class Soundtracks : MonoBehaviour {
}
