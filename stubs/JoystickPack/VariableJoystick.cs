// Stand-in for the Joystick Pack asset's base classes: VariableJoystick. The pack's fixed/floating/
// dynamic modes are not used by the project, so it works as a fixed joystick (see Joystick.cs).
public class VariableJoystick : Joystick
{
}
