// Stand-in for the launcher's link to the online service that counts the players. The service, its
// address and its key are hidden, so there is nothing to reach: no count is ever available.
public static class Preferences
{
    public static void bp(string key, string launcherFile)
    {
    }
}

public static class Installer
{
    public static void bo()
    {
    }
}

public static partial class ItemRegistry
{
    public static void bj()
    {
    }

    /// <summary>
    /// The number of players online; empty when no count is available.
    /// </summary>
    public static string bj(string key)
    {
        return string.Empty;
    }
}
