/*
 * Links the player controller to its TouchController, and the tests reach the joystick through it.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour {

	public TouchController Joystick;
}
