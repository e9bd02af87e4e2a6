/*
 * A Joystick subclass that adds nothing and keeps all base behaviour.
 */
using UnityEngine;

public class FixedJoystick : Joystick
{

}
