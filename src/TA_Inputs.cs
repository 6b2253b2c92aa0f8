/*
 * Groups the on-screen joystick, look pad and touch button references into one serializable input
 * set.
 */
using UnityEngine;

// class to store inputs
[System.Serializable]
public class TA_Inputs
{
    public FP_Joystick moveJoystick;
    public FP_Lookpad lookPad;

    public FP_Button runButton;
    public FP_Button jumpButton;
    public FP_Button crouchButton;

    public FP_Button shotButton;
    public FP_Button reloadButton;
    public FP_Button sniperModeButton;
}
