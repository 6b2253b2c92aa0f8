/*
 * Component whose only member, Start, has no statements.
 */
using UnityEngine;

public class PositionUI : MonoBehaviour
{
    void Start()
    {

    }
}
