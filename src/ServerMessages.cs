/// <summary>
/// Holds the server's message until it is shown.
/// </summary>
public static class ServerMessages
{
    public static ServerMessage Msg { get; private set; }

    public static void RemoveMsg()
    {
        Msg = null;
    }
}
