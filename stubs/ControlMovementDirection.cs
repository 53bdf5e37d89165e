// Stand-in for the joystick pack's ControlMovementDirection: the axes a joystick may move along.
[System.Flags]
public enum ControlMovementDirection
{
    Horizontal = 1,
    Vertical = 2,
    Both = Horizontal | Vertical
}
