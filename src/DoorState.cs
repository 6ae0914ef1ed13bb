/// <summary>
/// Whether a door is blocked (its parent door is still shut), locked (reachable, waiting for its
/// key) or opened.
/// </summary>
public enum DoorState
{
    Blocked,
    Locked,
    Opened
}
