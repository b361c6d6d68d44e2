/// <summary>
/// Message types the lobby raises: one carries a gold amount, the other a notification text.
/// </summary>
public static class LobbyMessage
{
    public class UpdateGoldMessage
    {
        public int Gold;
    }

    public class NotifyMessage
    {
        public string Notify;
    }
}
