/// <summary>
/// Values kept across scene loads.
/// </summary>
public static class Globals
{
    // The level chosen on the level screen (1, 2, 3...); the gameplay scene plays it.
    public static int currentLevelNumber = 1;
}
