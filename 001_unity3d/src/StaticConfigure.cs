/// <summary>
/// Build switches. AI_MODE 1 runs the client as an unattended AI player; TestCrash turns on the
/// on-screen and file debug log.
/// </summary>
public static class StaticConfigure
{
    public static int AI_MODE = 0;

    public static bool TestCrash = false;
}
