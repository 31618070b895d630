// Stand-in for the MOGA gamepad SDK (a device): Moga_Input hands on to the engine's Input, the
// d-pad and A are KeyCodes, and the connection is a flag that the host sets.
using UnityEngine;

public class Moga_Input : MonoBehaviour {
	public static void RegisterMogaController () { }
	public static bool GetKeyDown (KeyCode key) => Input.GetKeyDown(key);
	public static bool GetKeyUp (KeyCode key) => Input.GetKeyUp(key);
	public static float GetAxis (string name) => Input.GetAxis(name);
	public static Vector3 acceleration => Input.acceleration;
	public static Touch[] touches => Input.touches;
}

public class Moga_ControllerManager : MonoBehaviour {
	public bool connected;
	public KeyCode p1ButtonDPadUp = KeyCode.UpArrow;
	public KeyCode p1ButtonDPadDown = KeyCode.DownArrow;
	public KeyCode p1ButtonDPadLeft = KeyCode.LeftArrow;
	public KeyCode p1ButtonDPadRight = KeyCode.RightArrow;
	public KeyCode p1ButtonA = KeyCode.JoystickButton0;
	public bool isControllerConnected () => connected;
}
