/*
 * Component with empty Start and Update; it does nothing at run time.
 */
using UnityEngine;

public class CashScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
