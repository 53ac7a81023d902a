/// <summary>
/// The floors that gravity can pull the player onto. GravityTimer.direction holds the current one.
/// </summary>
public static class Gravity
{
    public enum floor { DOWN, UP, LEFT, RIGHT, BACK }
}
